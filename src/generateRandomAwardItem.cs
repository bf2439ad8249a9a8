using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Writes random sample prizes to the file "awarditem" on every Awake.
/// </summary>
public class generateRandomAwardItem: MonoBehaviour {
	
	private string nameOfItemFile="awarditem";
	void Awake()
	{
		AwardItemContainer aic=new AwardItemContainer();
			
			// The bound is drawn again each loop, so the count varies.
			for(int i=0;i<UnityEngine.Random.Range(6,10);i++) {
				// Random.Range(int,int) excludes the upper bound, so types 1 to 4 and values 100
				// to 49999 come out. The type is stored as its number, which the grid and the pop-up
				// switch on.
				AwardItem ai=new AwardItem(UnityEngine.Random.Range(1,5).ToString(),UnityEngine.Random.Range(100,50000).ToString());
				aic.add(ai);
			}
			
			SerializedFile<AwardItemContainer>mAwardItemContainer=new SerializedFile<AwardItemContainer>(nameOfItemFile);
		
         	mAwardItemContainer.SaveObject(aic);
	
	}

    /// <summary>
    /// Returns an empty string for numbers outside 1 to 5.
    /// </summary>
    string getItemType(int j) {
		string temp=string.Empty;
		switch(j) {
			case 1:
				temp="iphone5";
				break;
			case 2:
				temp="qbi10";
				break;
			case 3:
				temp="jianxian";
				break;
			case 4:
				temp="neicejihuoma";
				break;
			case 5:
				temp="xinshoulibao";
				break;
		}
		return temp;
	}
}
