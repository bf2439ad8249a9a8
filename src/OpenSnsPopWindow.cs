/*
 * Shows the given text in a new share result pop-up placed under "Panel sns". showSNSResult calls
 * Show on this same object when a result arrives.
 */
using UnityEngine;

public class openSnsPopWindow : MonoBehaviour 
{
    public string attachPanelName = "Panel sns";
    public string popWindowName = "SnsPopWindow";
    public GameObject panelPopWindow;

	// Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
    }

    public void Show(string s)
    {

        GameObject go = (GameObject)GameObject.Instantiate(panelPopWindow);
        if (go != null)
        {
            go.name = popWindowName;
            // "Panel sns" must exist; if it does not, Find returns null and this assignment
            // throws.
            go.transform.parent = GameObject.Find(attachPanelName).transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            // The first UILabel found among the pop-up's children receives the text.
            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = s;
        }
        else
        {
            Debug.Log("Panel sns popwindow is null");
        }

    }
}
