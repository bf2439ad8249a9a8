/*
 * Click handler that only logs the shareto number; it shares nothing.
 */
using UnityEngine;

public class share : MonoBehaviour 
{
    public int shareto;

    void OnClick()
    {
       Debug.Log("share to " + shareto.ToString()); 
    }
}
