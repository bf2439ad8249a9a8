using System;
using UnityEngine;

/// <summary>
/// Wheel that speeds up, slows, then stops on the server-chosen prize.
/// </summary>
public class SpinRoundPanel: MonoBehaviour {
	
	public Vector3 rotationsPerSecond=new Vector3(0,0,0);

	private float minSpeed=0.5f;
	private float maxSpeed=2.5f;
	
	private float accTime=2;
	
	private float desTime=1.2f;

	private float timeToSpin=5;
	
	public bool isStart;
	
	private bool isStartJiaSu=false,isStartJianSu=false,isStop=false,isCalTime=false;

	private float degreeToStop=0;
	
	public int lotteryType=0;
	private  Rigidbody mRb;
	private  Transform mTrans;
	
	
	void Start () {
		
		mTrans = transform;
		// With a Rigidbody, rotation runs in FixedUpdate; without one, in Update.
		mRb = this.rigidbody;
	}
	
	
	void Update () {
		
		if(isStartJiaSu) {
		
			if(rotationsPerSecond.z< maxSpeed) {
				// Speeds up to maxSpeed over about accTime seconds, e.g. 2.5 over 2 s.
				rotationsPerSecond=new Vector3(0,0,rotationsPerSecond.z+ Time.deltaTime*maxSpeed/accTime);
			}else {
				rotationsPerSecond=new Vector3(0,0,maxSpeed);
				isStartJiaSu=false;	
				// Holds top speed 2.5 s before slowing.
				Invoke("jiansu",2.5f);
			}
		}
		
		if(isStartJianSu) {
			if(rotationsPerSecond.z> minSpeed) {
				// Falls at minSpeed/desTime per second, so from 2.5 to 0.5 takes about
				// (2.5-0.5)/(0.5/1.2) = 4.8 s.
				rotationsPerSecond=new Vector3(0,0,rotationsPerSecond.z- Time.deltaTime*minSpeed/desTime);
			}else {
				rotationsPerSecond=new Vector3(0,0,minSpeed);
				isStartJianSu=false;
				stop();
			}
		}
		
		if(isStop) {
			// Stops inside a 15-degree window past degreeToStop; speed must be low enough not to
			// skip it in one frame.
			// Degrees turned past degreeToStop, counted across 360 so that a window running past
			// 360 is still met.
			float past=(this.gameObject.transform.localEulerAngles.z-degreeToStop+360)%360;
			if(past>0) {
				if(past<15)
				{
					rotationsPerSecond=new Vector3(0,0,0);
					isStop=false;
					
					Invoke("OpenLotteryPopWindow",2f);
				}
			}
		}
		
		if(mRb==null)
			ApplyDelta(Time.deltaTime);
		
	}
	
	void OpenLotteryPopWindow() {
		openLotteryPopWindow olp=this.gameObject.GetComponentInChildren<openLotteryPopWindow>();
		
		
		if(olp!=null)
		{
			olp.Show();
		}
	}
    void FixedUpdate()
	{
		if (mRb != null)
			ApplyDelta(Time.deltaTime);
	}
	public void jiasu(float toSpeed) {
		maxSpeed=toSpeed;
		jiasu();
	}
	
	public void jiasu() {
		 isStartJiaSu=true;
	}
	
	public void jiansu(float toSpeed) {
		minSpeed=toSpeed;
		jiansu();
	}
	
	public void jiansu() {
		Debug.Log("jian su");
		 isStartJianSu=true;
	}
	
	public void stop() {
		
		// Any message kind but 1 gives lotteryType 0.
		if(NetMessageInfoController.Instance().NetMessageRegularization()==0 || NetMessageInfoController.Instance().NetMessageRegularization()==6 || NetMessageInfoController.Instance().NetMessageRegularization()==8)
		{
			lotteryType=0;
		}else if(NetMessageInfoController.Instance().NetMessageRegularization()==1) {
		lotteryType=NetMessageInfoController.Instance().NetMessageLottery();
		}

		// Six 60-degree sectors; type 3 gives 3-1=2, 2*60-30 = 90. The z angle is absolute, so
		// each spin's target is set anew.
		degreeToStop=(lotteryType-1)*60-30;
		System.Random rand=new System.Random();
		// Random 0 to 39 degrees inside the sector, added before wrapping so the target stays
		// below 360, where the z angle can reach it.
		degreeToStop+=rand.Next(40);
		// Type 0 gives -90, wrapped to 270.
		if(degreeToStop<0) {
			degreeToStop+=360;
		}
		if(degreeToStop>360) {
			degreeToStop=degreeToStop%360;
		}
		
		Debug.Log("degreeToStop="+degreeToStop);
		 isStop=true;
	}
	
    public void ApplyDelta (float delta)
	{
		// rotationsPerSecond is in turns, so 360 turns it into degrees per frame.
		delta*=360.0f;
		Quaternion q = Quaternion.Euler(rotationsPerSecond * delta);
		
		if(mRb==null) {
			mTrans.rotation = mTrans.rotation * q;
		}else { 
			mRb.MoveRotation(mRb.rotation * q);
		}
	}
}
