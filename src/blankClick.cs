using UnityEngine;

/// <summary>
/// Absorbs clicks on empty space so they reach no widget below.
/// </summary>
public class blankClick: MonoBehaviour {
    void OnClick() {
	 //who cares the blank click!
	 Debug.Log("blank click!");
   }
}
