using UnityEngine;

/// <summary>
/// Swipe paging for the help panel, plus tap-to-close.
/// </summary>
public class Move: MonoBehaviour {
	private bool isTouch,isRight,isLeft,isOnDrag;
	public Globe globe;
	
	public bool isClickToCloseHelp;
	public string main;
	void Start () {
	
	}

	
	void OnDrag(Vector2 delta) {//拖拽滑动，触发事件方法，参数delta是偏移量
		
			// Only the first drag event of a touch sets direction; drags of 0.5 or less set none.
			if(!isTouch) {//是否按压中
				if(delta.x > 0.5f){
					isRight=true;
					isOnDrag=true;
				Debug.Log("right");
				}
				else if(delta.x < -0.5f) {
					isLeft=true;
					isOnDrag=true;
				Debug.Log("left");
				}
				isTouch=true;
			}
	}
	
	
	void OnPress() {//释放鼠标，触发方法
		
			
			// Index may reach list_count, one past the last page if that is a count.
			if(globe.list_currentIndex < globe.list_count && isLeft) { //滑到左侧添加偏移量
					globe.list_currentIndex++;
					globe.point.transform.position +=new Vector3(0.074f,0,0);
			}
			if(globe.list_currentIndex>0 && isRight) {//滑到右侧减去便宜量
					globe.list_currentIndex--;
					globe.point.transform.position -=new Vector3(0.074f,0,0);
			}
			// The direction flags reset on every press event, down or up; isOnDrag is left for the
			// OnClick that NGUI sends after the release.
			isTouch=false;
			isLeft=false;
			isRight=false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
    void OnClick() {
	// A tap after a drag is ignored and just clears the flag.
	if(!isOnDrag) {
		
		if(isClickToCloseHelp){
			GameObject obj=GameObject.Find("Panel help");
			GameObject mainObject = GameObject.Find(main);
			// Re-enables the wheel before removing the help panel.
			mainObject.GetComponent<WaittingPartController>().enabled=true;
			Destroy(obj);
		}
		Debug.Log("click!");//点击事件方法，左右滑的时候也会触发，因此加上互斥标志，否者会发生左右滑的时候触发两次
		
	}
	
	else
		isOnDrag=false;
   }
}
