using UnityEngine;

/// <summary>
/// Eases the help pages toward the current page.
/// </summary>
public class Globe: MonoBehaviour {
	
	public GameObject ListPanel;//物体父节点
		
	public GameObject point;//小圆点
		
	public int list_count;//当前总个数
		
	public int list_currentIndex,list_offset;//用来记录索引值和偏移量，返回新位置保留数据

		// Update is called once per frame
	void Update () {
		
			// Moves 5*deltaTime of the remaining distance each frame, so it slows near the target
			// page.
			if(ListPanel!=null)
				ListPanel.transform.localPosition=Vector3.Lerp(ListPanel.transform.localPosition,
				new Vector3(-list_currentIndex*list_offset,0,0),Time.deltaTime*5);//设置父类最后终点定位点；5.0是给予阻尼值；实际上就是当前坐标点与偏移量乘以索引的坐标轴的距离，也就是只变动X轴即可
			else
				Debug.Log("ListPanel is null");
	}
}
