/*
 * Closes "Panel sns" and re-enables the WaittingPartController on the object named by mainpart,
 * which must exist.
 */
using UnityEngine;

public class closeSnsPanel : MonoBehaviour 
{
    public string mainpart;

    void OnClick()
    {
        Debug.Log("close sns Panel!");

        GameObject panel = GameObject.Find("Panel sns");
        GameObject waittingpart = GameObject.Find(mainpart);
        waittingpart.GetComponent<WaittingPartController>().enabled = true;
        Destroy(panel);
    }
}
