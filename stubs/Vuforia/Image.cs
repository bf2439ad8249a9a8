// Stand-in for Vuforia's camera image: no frames arrive here, so no image is ever valid.
public class Image
{
    public enum PIXEL_FORMAT { UNKNOWN_FORMAT = 0, RGB565 = 1, RGB888 = 2, GRAYSCALE = 4, YUV = 8, RGBA8888 = 16 }

    public PIXEL_FORMAT PixelFormat { get; set; }

    public bool IsValid()
    {
        return false;
    }
}
