/*
 * On click, destroys the object found by the name Panel lottery.
 */
using UnityEngine;

public class closeLotteryPanel: MonoBehaviour {

     void OnClick() {
		 
		Debug.Log("close lottery Panel!");
		GameObject panel = GameObject.Find("Panel lottery");
		Destroy(panel);
   }
}
