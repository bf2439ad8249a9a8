using UnityEngine;

/// <summary>
/// Draws uitex while enabled. groupRect is given as fractions of the screen.
/// </summary>
public class ResizeUI : MonoBehaviour {

    public Texture2D uitex;

    public Rect groupRect = new Rect(0, 0, 1, 1);

    void OnGUI() {
        if(uitex == null) {
            return;
        }
        GUI.DrawTexture(new Rect(groupRect.x * Screen.width, groupRect.y * Screen.height,
            groupRect.width * Screen.width, groupRect.height * Screen.height), uitex);
    }
}
