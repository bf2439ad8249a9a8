/// <summary>
/// Reports a first run: JudgeFirstTimeRightNow returns true only when nothing loads from the file
/// named first. It then saves a FirstGame there, so later calls return false.
/// </summary>
public class JudgeFirstTime
{
	private string firstfileName="first";
	private FirstGame firstgame;

	//单例模式
	private static JudgeFirstTime mJudgeFirstTime=null;
	
	public static JudgeFirstTime Instance() {
		if(mJudgeFirstTime==null) {
			mJudgeFirstTime=new JudgeFirstTime();
		}
		return mJudgeFirstTime;
	}
	
	public JudgeFirstTime() { }
	//----------------------------
	
	
	public bool JudgeFirstTimeRightNow() {

			SerializedFile<FirstGame>mFirstGame=new SerializedFile<FirstGame>(firstfileName);
			firstgame=mFirstGame.LoadObject() as FirstGame;
			
			if(firstgame==null)
			{
				firstgame=new FirstGame();
				// Saving before returning means the first-run answer is true only once per stored
				// file.
				mFirstGame.SaveObject(firstgame);
				return true;
			}else {
				return false;
			}
	}
}

/// <summary>
/// An empty marker; only its presence in storage matters.
/// </summary>
public class FirstGame
{
	private string firstfileName="first";

    public FirstGame()//构造函数
    {
    }

	public string FirstfileName {
		get {
			return firstfileName;
		}
		set {
			firstfileName = value;
		}
	}
}
