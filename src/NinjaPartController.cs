/*
 * Runs one timed round. On enable it resets the kill and time counters and plays a countdown, then
 * turns on the ghost pitcher and touch trail until playTime seconds have passed. When time runs
 * out it stops the pitcher, shows a timeout image for five seconds and opens a result panel whose
 * text depends on whether ten kills were reached. Disabling the component destroys every
 * BloodToScreen object in the scene and hides the counters.
 */
using UnityEngine;
using System.Collections;

public class NinjaPartController : MonoBehaviour {
    public GUINumberChanger killUI;
    public GUINumberChanger timeUI;
    public TouchTrail tt;

    public WaittingPartController w;
    public GhostPitcher gp;

    [SerializeField()]
    private int playTime =30;

    float endTime = 30;
    bool playing = false;

    public ResizeUI startUI;
    public Texture2D t3;
    public Texture2D t2;
    public Texture2D t1;
    public Texture2D tstart;
    public Texture2D ttimeout;

    public GameObject panel;
    public GameObject anchor;
    void OnEnable()
    {
        killUI.enabled = true;
        killUI.guiTexture.enabled = true;
        timeUI.enabled = true;
        timeUI.guiTexture.enabled = true;
        
        killUI.number = 0;
        timeUI.number = this.playTime;

        this.RunContent();
        
    }
    void OnDisable()
    {        
        BloodToScreen[] b2s = FindObjectsOfType(typeof(BloodToScreen)) as BloodToScreen[];
        if(b2s != null)
        {
            for(int i =0;i<b2s.Length;i++)
            {
                Destroy(b2s[i].gameObject);
            }
            
        }
        killUI.enabled = false;
        killUI.guiTexture.enabled = false;
        timeUI.enabled = false;
        timeUI.guiTexture.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        if(playing)
        {
            if(endTime > 0)
            {
                endTime -= Time.deltaTime;
                // The cast truncates, so 29.7 seconds left shows 29 and the last fraction of a
                // second shows 0.
                timeUI.number = (int)endTime;
                killUI.number = gp.killed;
            }
            else
            {
                // EndContent clears playing, so this branch starts EndCoroutine only once per
                // round.
                this.EndContent();
            }
        }
    }

    void RunContent()
    {
        StartCoroutine("RunCoroutine");
    }
    IEnumerator RunCoroutine()
    {
        //播放倒记时图片
        startUI.uitex = null;
        startUI.enabled = true;

        // Each image stays one second (blank, 3, 2, 1, start), so play begins about five seconds
        // after enabling.
        yield return new WaitForSeconds(1);

        startUI.uitex = t3;
        
        yield return new WaitForSeconds(1);
        startUI.uitex = t2;

        yield return new WaitForSeconds(1);
        startUI.uitex = t1;

        yield return new WaitForSeconds(1);
        startUI.uitex = tstart;

        yield return new WaitForSeconds(1);
        startUI.enabled = false;
        
        // endTime is reset here rather than in OnEnable, so the timer starts only after the
        // countdown.
        endTime = playTime;
        //开始计时, 开始发射子弹
        playing = true;
        gp.enabled = true;
        tt.enabled = true;

    }

    void EndContent()
    {
        playing = false;
        StartCoroutine("EndCoroutine");
    }
    IEnumerator EndCoroutine()
    {
        gp.enabled = false;
        startUI.uitex = ttimeout;
        startUI.enabled = true;
        yield return new WaitForSeconds(5);
        startUI.enabled = false;
        tt.enabled = false;


            // The result panel is parented to anchor with zero local position and unit scale, so
            // it takes the anchor's placement.
            GameObject popWindow = (GameObject)Instantiate(panel); 
        if (popWindow != null) { 
			popWindow.name = "a popWindowName"; 
			popWindow.transform.parent = anchor.transform; 
			
			popWindow.transform.localPosition = new Vector3(0, 0, 0); 
			popWindow.transform.localScale = new Vector3(1, 1, 1); 
			
			UILabel pl = popWindow.GetComponentInChildren<UILabel>();

			string s = string.Empty;

			// More than nine kills, that is ten or more, gets the lottery message.
			if( gp.killed > 9)
			{
				s += "恭喜您获得一次抽奖机会!";
			}
			else
			{
				s += "您没有杀够10只死灵,请继续努力!";
			}  
			
			pl.text = s;
			


		} else { 
			Debug.Log("openLotteryPanel is null"); 
		} 
    }

}
