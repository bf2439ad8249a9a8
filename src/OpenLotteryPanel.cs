/*
 * Click handler that places a copy of the panel prefab at the anchor. The copy is named "Panel
 * lottery" so that openLotteryPopWindow and closeQuitPopWindow can find it by that name.
 */
using UnityEngine;

public class openLotteryPanel : MonoBehaviour 
{
    public GameObject panel;
    public GameObject anchor;

	void OnClick()
    {
        Debug.Log("openLotteryPanel!");

        GameObject go = (GameObject)GameObject.Instantiate(panel);
        if (go != null)
        {
            go.name = "Panel lottery";
            go.transform.parent = anchor.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Debug.Log("openLotteryPanel is null");
        }
    }
}
