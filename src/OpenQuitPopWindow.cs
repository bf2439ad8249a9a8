using UnityEngine;

/// <summary>
/// Opens the quit dialog under the anchor and turns the waiting screen off.
/// </summary>
public class openQuitPopWindow : MonoBehaviour 
{
    public GameObject panel;
    public GameObject anchor;
    public string main = "1_WaittingPart";

	void OnClick()
    {
        Debug.Log("openQuitPopWindow!");

        GameObject go = (GameObject)GameObject.Instantiate(panel);
        // closeQuitPopWindow finds the dialog by this name.
        go.name = "QuitPopWindow";
        go.transform.parent = anchor.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
        GameObject.Find(main).GetComponent<WaittingPartController>().enabled = false;
    }
}
