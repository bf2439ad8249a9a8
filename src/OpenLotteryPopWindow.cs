/*
 * Shows the lottery result pop-up. It maps the code from NetMessageInfoController to an item type,
 * instantiates the pop-up under "Panel lottery", and writes the prize text plus description into
 * its label.
 */
using UnityEngine;

public class openLotteryPopWindow : MonoBehaviour 
{
    public string attachPanelName = "Panel lottery";
    public string popWindowName = "LotteryPopWindow";
    public string itemType;
    public string description;
    public GameObject panelPopWindow;

	// Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
    }

    public void Show()
    {
        // NetMessageRegularization is called anew for each branch. Codes 6 and 8 pick fixed
        // messages, and anything other than 1, 6 or 8 falls back to "6,7".
        if (NetMessageInfoController.Instance().NetMessageRegularization() == 1)
        {
            // For a message "1,2,ABC", the character at index 2 gives itemType "2" and everything
            // from index 4 gives "ABC". A message shorter than 4 characters throws here.
            string newItemType = NetInfoMessage.netInfoMessage.Substring(4, NetInfoMessage.netInfoMessage.Length-4);
            itemType = NetInfoMessage.netInfoMessage.Substring(2, 1);
            AwardItemController.Instance().AddDates(itemType, newItemType);
            // The prize code is shown under the prize text.
            description = newItemType;

        }
        else if (NetMessageInfoController.Instance().NetMessageRegularization() == 6)
        {
            itemType = "6,7";
        }
        else if (NetMessageInfoController.Instance().NetMessageRegularization() == 8)
        {
            itemType = "8";
        }
        else
        {
            itemType = "6,7";
        }


        GameObject go = (GameObject)GameObject.Instantiate(panelPopWindow);
        if (go != null)
        {
            go.name = popWindowName;
            // "Panel lottery" must exist; if it does not, Find returns null and this assignment
            // throws.
            go.transform.parent = GameObject.Find(attachPanelName).transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            UILabel label = go.GetComponentInChildren<UILabel>();

            string toShow = string.Empty;
            switch (itemType)
            {
                case "1":
                    toShow += "恭喜您获得IPhone5一部！";
                    break;
                case "2":
                    toShow += "恭喜您获得Q币10枚！";
                    break;
                case "3":
                    toShow += "恭喜您获得春丽变身卡一张！";
                    break;
                case "4":
                    toShow += "恭喜您获得黄渤特权礼包！";
                    break;
                case "5":
                    toShow += "恭喜您获得新手礼包！";
                    break;
                case "6,7":
                    toShow += "网络出错，请查看网络连接!!!";
                    break;
                case "8":
                    toShow += "您今天已经抽奖三次了!!!";
                    break;
                default:
                    toShow += "网络出错，请查看网络连接!!!";
                    break;
            }
            // description keeps its inspector value or the last code 1 result, so other codes can
            // show an older prize code on the second line.
            toShow += "\r\n";
            toShow += description;

            label.text = toShow;

        }
        else
        {
            Debug.Log("Panel lottery popwindow is null");
        }

    }
}
