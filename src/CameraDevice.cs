using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// Singleton that holds information about the camera device.
/// Pulls different camera frames from the native plugin.
/// </summary>
public class CameraDevice
{
    public enum CameraDeviceMode
    {
        /// <summary>
        /// Negative values are passed as the mode index to the native video-mode calls.
        /// </summary>
        MODE_DEFAULT = -1,
        MODE_OPTIMIZE_SPEED = -2,
        MODE_OPTIMIZE_QUALITY = -3
    }

    /// <summary>
    /// Packed sequential layout, so the marshalled size and field order match what the native side
    /// writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VideoModeData
    {
        public int width, height;
        public float frameRate;
    }
    
    /// <summary>
    /// The focus mode determines the way the camera will be focused.
    /// </summary>
    public enum FocusMode
    {
        FOCUS_MODE_NORMAL,           /// Standard focus mode (fixed)
        FOCUS_MODE_TRIGGERAUTO,      /// Auto mode but controlled manually
        FOCUS_MODE_CONTINUOUSAUTO,   /// Continuous auto focus mode
        FOCUS_MODE_INFINITY,         /// Focused at infinity
        FOCUS_MODE_MACRO             /// Macro focus (close up)
    }
    
#region NATIVE_FUNCTIONS
    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceInitCamera();

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceDeinitCamera();

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceStartCamera();

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceStopCamera();

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceGetNumVideoModes();

    [DllImport("QCARWrapper")]
    private static extern void cameraDeviceGetVideoMode(int idx, [In, Out] IntPtr videoMode);

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceSelectVideoMode(int idx);

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceSetFlashTorchMode(int on);

    [DllImport("QCARWrapper")]
    private static extern int cameraDeviceSetFocusMode(int focusMode);

    [DllImport("QCARWrapper")]
    private static extern int qcarSetFrameFormat(int format, int enabled);
#endregion NATIVE_FUNCTIONS

    private static CameraDevice mInstance = null;

    private Dictionary<Image.PIXEL_FORMAT, Image> mCameraImages;


    /// <summary>
    /// Gets the singleton instance of the camera device
    /// </summary>
    public static CameraDevice Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Double-checked locking: the inner check stops two threads that both saw null
                // from each creating an instance.
                lock (typeof(CameraDevice))
                {
                    if (mInstance == null)
                    {
                        mInstance = new CameraDevice();
                    }
                }
            }

            return mInstance;
        }
    }

    private CameraDevice ()
    {
        mCameraImages = new Dictionary<Image.PIXEL_FORMAT, Image>();
    }

    /// <summary>
    /// Initializes the camera
    /// </summary>
    public bool Init()
    {
        // Every native call returns 0 on failure; all other values count as success.
        if (cameraDeviceInitCamera() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Deinitializes the camera
    /// </summary>
    public bool Deinit()
    {
        if (cameraDeviceDeinitCamera() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts capturing video from the camera
    /// </summary>
    public bool Start()
    {
        if (cameraDeviceStartCamera() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stops capturing video from the camera
    /// </summary>
    public bool Stop()
    {
        if (cameraDeviceStopCamera() == 0)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Gets information about a particular video mode
    /// </summary>
    public VideoModeData GetVideoMode(CameraDeviceMode mode)
    {
        // The buffer is freed only after PtrToStructure has copied the data out; an exception from
        // the native call would leak it.
        IntPtr videoModePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VideoModeData)));
        cameraDeviceGetVideoMode((int)mode, videoModePtr);
        VideoModeData result = (VideoModeData)Marshal.PtrToStructure(videoModePtr, typeof(VideoModeData));
        Marshal.FreeHGlobal(videoModePtr);
        
        return result;
    }

    /// <summary>
    /// Selects the video mode
    /// </summary>
    public bool SelectVideoMode(CameraDeviceMode mode)
    {
        if (cameraDeviceSelectVideoMode((int)mode) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns the flash on or off
    /// </summary>
    public bool SetFlashTorchMode(bool on)
    {
        // The native call takes 1 for on and 0 for off.
        bool result = cameraDeviceSetFlashTorchMode(on ? 1 : 0) != 0;
        Debug.Log("Toggle flash " + (on ? "ON" : "OFF") + " " + ( result ? "WORKED" : "FAILED"));
        return result;
    }

    /// <summary>
    /// Set the focus mode if it is supported by the current camera
    /// </summary>
    public bool SetFocusMode(FocusMode mode)
    {
        // A result of false means the device does not support the mode; the previous mode's state
        // is not checked here.
        bool result = cameraDeviceSetFocusMode((int)mode) != 0;

        Debug.Log("Requested Focus mode " + mode + (result ? " successfully." : ".  Not supported on this device."));
        
        return result;
    } 
    
    /// <summary>
    /// Enables or disables frame formats.  There is a performance cost associated 
    /// with rendering frames in different formats.  Formats that are not needed
    /// by particular AR applications should remain disabled.
    /// </summary>
    public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
    {
        // Enabling a format that is already present returns true without calling the native side
        // again.
        if (enabled)
        {
            if (!mCameraImages.ContainsKey(format))
            {
                if (qcarSetFrameFormat((int)format, 1) == 0)
                {
                    Debug.LogError("Failed to set frame format");
                    return false;
                }

                // One Image is created per enabled format; GetCameraImage returns it only after it
                // becomes valid.
                Image newImage = new Image();
                newImage.PixelFormat = format;
                mCameraImages.Add(format, newImage);
                return true;
            }
        }
        else if (mCameraImages.ContainsKey(format))
        {
            if (qcarSetFrameFormat((int)format, 0) == 0)
            {
                Debug.LogError("Failed to set frame format");
                return false;
            }

            // The entry is kept whenever the native disable call fails, so the dictionary stays in
            // step with the native state.
            return mCameraImages.Remove(format);
        }

        return true;
    }

    /// <summary>
    /// Returns the camera image of the given format if it is enabled and valid
    /// </summary>
    public Image GetCameraImage(Image.PIXEL_FORMAT format)
    {
        // Returns null both for a format that is not enabled and for one that has no valid frame
        // yet.
        if (mCameraImages.ContainsKey(format))
        {
            Image image = mCameraImages[format];
            if (image.IsValid())
            {
                return image;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns all enabled camera images
    /// </summary>
    public Dictionary<Image.PIXEL_FORMAT, Image> GetAllImages()
    {
        // The live dictionary is returned, not a copy, so callers that change it also change which
        // formats this class tracks.
        return mCameraImages;
    }
}
