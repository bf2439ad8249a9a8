/*
 * Lottery start button that works once. The first click speeds up the SpinRoundPanel under
 * roundPanel, calls CallSeltenor on ShareToSNS when it was found, and clears canGetLorrtory.
 */
using UnityEngine;

public class getLottoryCode : MonoBehaviour {

    public GameObject roundPanel;

    private ShareToSNS stsns;

    private bool canGetLorrtory;

	// Use this for initialization
	void Start () 
    {
        stsns = GameObject.Find("ARCamera").GetComponent<ShareToSNS>();
        canGetLorrtory = true;
	    gameObject.GetComponent<UIImageButton>().pressedSprite = "startButton";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (canGetLorrtory)
        {
            SpinRoundPanel panel = roundPanel.GetComponentInChildren<SpinRoundPanel>();
            panel.jiasu();
            if (stsns != null)
            {
                stsns.CallSeltenor();
            }

            canGetLorrtory = false;
            // Giving the pressed sprite the normal sprite makes later presses look inert.
            // canGetLorrtory is never set back to true, so every later click takes the else
            // branch.
            gameObject.GetComponent<UIImageButton>().pressedSprite = gameObject.GetComponent<UIImageButton>().normalSprite;

            Debug.Log("get lottory");
        }
        else
        {
            gameObject.GetComponent<UIImageButton>().pressedSprite = gameObject.GetComponent<UIImageButton>().normalSprite;
        }
    } 
}
