using System;

/// <summary>
/// Counts plays per calendar day, up to three, using the file "playTimes".
/// </summary>
public class HoursBetweenJudge
{
		private int playCount;
		private float[]playTime=new float[3];
		private int[]playday=new int[3];
		private int[]playyear=new int[3];
		private PlayTimes playTimes;
		private string playTimesName="playTimes";
		public bool canPlayOrNotDay;//遵循每天3次
		public bool canPlayOrNotHours;//遵循每日时间间隔小于3小时
	
	//单例模式
	
	private static HoursBetweenJudge mHoursBetweenJudge=null;
	
	public static HoursBetweenJudge Instance() {
		if(mHoursBetweenJudge==null) {
			mHoursBetweenJudge=new HoursBetweenJudge();
		}
		return mHoursBetweenJudge;
	}
	
	public HoursBetweenJudge() { }
	//----------------------------
	
	public bool CanPlayOrNotDay() {
		SerializedFile<PlayTimes>mPlayTimes=new SerializedFile<PlayTimes>(playTimesName);
		playTimes=mPlayTimes.LoadObject() as PlayTimes;
		if(playTimes!=null)
		{
			// The saved slots are read back, so the day of the first play survives a restart.
			playTime=playTimes.playTime;
			playday=playTimes.todayDay;
			playyear=playTimes.todayYear;
			// Three plays on an earlier day: today starts again like a first run.
			if(playTimes.playCount==3 && (playyear[0]!=DateTime.Now.Year || playday[0]!=DateTime.Now.DayOfYear))
			{
				playTimes=null;
			}
		}
		if(playTimes==null)
		{
			// First run, or a new day after three plays: record slot 0 as today and count this as play one.
			playTime[0]=DateTime.Now.Hour;
			playday[0]=DateTime.Now.DayOfYear;
			playyear[0]=DateTime.Now.Year;
			
			playTimes=new PlayTimes(1,playTime,playday,playyear);
			mPlayTimes.SaveObject(playTimes);
			canPlayOrNotDay=true;
		}else if(playTimes.playCount==3)
		{
			canPlayOrNotDay=false;//can not play
		}else if(playTimes.playCount==1)
		{
			playTime[1]=DateTime.Now.Hour;
			playday[1]=DateTime.Now.DayOfYear;
			playyear[1]=DateTime.Now.Year;
			
			// Slot 0 holds the first play of the saved day.
			if(playyear[0]!=playyear[1])
			{
			//the day of Now is low
				Init();
				playTime[0]=DateTime.Now.Hour;
				playday[0]=DateTime.Now.DayOfYear;
				playyear[0]=DateTime.Now.Year;
				
				playTimes=new PlayTimes(1,playTime,playday,playyear);
				
				mPlayTimes.SaveObject(playTimes);
				canPlayOrNotDay=true;
			}else if(playyear[0]==playyear[1]){
				// A different day of the same year resets the same way.
				if(playday[0]!=playday[1]) {
					Init();
					playTime[0]=DateTime.Now.Hour;
					playday[0]=DateTime.Now.DayOfYear;
					playyear[0]=DateTime.Now.Year;
				
					playTimes=new PlayTimes(1,playTime,playday,playyear);
				
					mPlayTimes.SaveObject(playTimes);
					canPlayOrNotDay=true;
				}else if(playday[0]==playday[1]) {
					// Same day as slot 0: this is the second play, so two is saved.
					playTimes=new PlayTimes(2,playTime,playday,playyear);
					mPlayTimes.SaveObject(playTimes);
					canPlayOrNotDay=true;
				}
			}
		}else if(playTimes.playCount==2)//at play time2
		{	
			playTime[2]=DateTime.Now.Hour;
			playday[2]=DateTime.Now.DayOfYear;
			playyear[2]=DateTime.Now.Year;

			if(playyear[0]!=playyear[2]) {
			//the day of Now is low
				Init();
				playTime[0]=DateTime.Now.Hour;
				playday[0]=DateTime.Now.DayOfYear;
				playyear[0]=DateTime.Now.Year;
				
				playTimes=new PlayTimes(1,playTime,playday,playyear);
				
				mPlayTimes.SaveObject(playTimes);
				canPlayOrNotDay=true;
			}else if(playyear[0]==playyear[2]){
				if(playday[0]!=playday[2]) {
					Init();
					playTime[0]=DateTime.Now.Hour;
					playday[0]=DateTime.Now.DayOfYear;
					playyear[0]=DateTime.Now.Year;
				
					playTimes=new PlayTimes(1,playTime,playday,playyear);
				
					mPlayTimes.SaveObject(playTimes);
					canPlayOrNotDay=true;
				}else if(playday[0]==playday[2]) {
					// Third same-day play saves three, which the branch above then refuses until
					// the day changes.
					playTimes=new PlayTimes(3,playTime,playday,playyear);
					mPlayTimes.SaveObject(playTimes);
					canPlayOrNotDay=true;
				}
			}
		}
		
		return canPlayOrNotDay;
	}
	
	/// <summary>
	/// Fresh arrays so a reset never shares slots with the previous save.
	/// </summary>
	private void Init() {
		playTime=new float[3];
		playday=new int[3];
		playyear=new int[3];
	}
	
}

/// <summary>
/// Serialized play record; the parameterless constructor is needed for deserialization.
/// </summary>
public class PlayTimes
{
	public int playCount;
    public float[]playTime=new float[3];
    public int[]todayDay=new int[3];
    public int[]todayYear=new int[3];

    public PlayTimes(int playcount,float[]playtime,int[]today,int[]year)
    {
        playCount=playcount;
        playTime=playtime;
        todayDay=today;
        todayYear=year;
    }

    public PlayTimes()
    {
    }
}
