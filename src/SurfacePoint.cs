using UnityEngine;

/// <summary>
/// Records a local pose and colour; with isAutoSetup on, they are taken from the transform at
/// Awake.
/// </summary>
public class SurfacePoint : MonoBehaviour {


    /// <summary>
    /// 决定是否在运行时初始化此项的信息 为false 则需要自动填入此项状态信息
    /// </summary>
    public bool isAutoSetup = true;
    /// <summary>
    /// 立方体局部位置矢量
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// 立方体局部角度欧拉角
    /// </summary>
    public Vector3 euler;
    /// <summary>
    /// 立方体局部角度四元数角
    /// </summary>
    [HideInInspector()]
    public Quaternion rotation;
    /// <summary>
    /// 立方体局部大小矢量
    /// </summary>
    public Vector3 scale;
    /// <summary>
    /// 立方体颜色变换
    /// </summary>
    public Color color;

    void Awake()
    {
        // With isAutoSetup off, the values set in the Inspector are kept, and rotation is not
        // derived from euler.
        if (!isAutoSetup)
            return;
        position = transform.localPosition;
        rotation = transform.localRotation;
        scale = transform.localScale;
        if (guiTexture == null)
        {
            // With no GUITexture, the colour is fully transparent black.
            color = Color.black;
            color.a = 0;
        }
        else
            color = guiTexture.color;
    }
}
