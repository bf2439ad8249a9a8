/*
 * Shows a non-negative integer as a row of digit images, one GUITexture per decimal place,
 * refreshed every frame and also in the editor; enabling or disabling the component shows or hides
 * every place.
 */
using UnityEngine;
[ExecuteInEditMode()]
public class GUINumberChanger : MonoBehaviour {
    public int number;
    public GUITexture[] places;
    public Texture2D[] textures;

    public GUINumberChanger()
    {
    }

    // Use this for initialization
    void Start () {
	}

    
	void OnEnable() 
    {
        foreach (GUITexture p in places)
        {
            p.enabled = true;
        }
        
    }
    void OnDisable()
    {
        foreach (GUITexture p in places)
        {
            p.enabled = false;
        }
    }
    // Update is called once per frame
    void Update () {
	    if(textures == null || places == null)
        {

            return;
        }
        // Textures are indexed by digit value, so exactly ten are needed; any other count leaves
        // the places unchanged.
        if(textures.Length!=10)
        {
            return;
        }
        if(places.Length>0)
        {
            if (number < 0)
            {
                foreach (GUITexture p in places)
                {
                    p.texture = textures[0];
                }
            }
            else 
            {
                // Values too large for the places show all nines: with three places, 1000 and
                // above display 999.
                if (number >= Mathf.Pow(10, places.Length))
                {
                    foreach (GUITexture p in places)
                    {
                        p.texture = textures[9];
                    }
                }
                else
                {
                    int n = number;
                    // places[0] takes the ones digit: 305 with three places gives 5, then 0, then
                    // 3.
                    for (int i = 0; i < places.Length; i++)
                    {
                        places[i].texture = textures[n - ((n / 10) * 10)];
                        n = n / 10;
                    }
                }
            }
        }
	}
}
