/*
 * Click handler that places a copy of the panel prefab at the anchor. The copy is named "Panel
 * sns", the name that the share scripts look up.
 */
using UnityEngine;

public class openSnsPanel : MonoBehaviour {

    public GameObject panel;
    public GameObject anchor;
    

	void OnClick()
    {
        Debug.Log("opensnsPanel!");

        GameObject go = (GameObject)GameObject.Instantiate(panel);
        if (go != null)
        {
            go.name = "Panel sns";
            go.transform.parent = anchor.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Debug.Log("Panel sns is null");
        }
    }
    
}
