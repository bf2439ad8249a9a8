// Stand-ins for the NGUI widgets the scripts use; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIImageButton : MonoBehaviour
{
    public string normalSprite;
    public string pressedSprite;
}

/// <summary>Lays its children out in rows on the Update after repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 4;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public bool repositionNow = false;

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int i = 0;
        foreach (Transform t in transform)
        {
            t.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, t.localPosition.z);
            i++;
        }
    }
}
