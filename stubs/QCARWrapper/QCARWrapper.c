/* Stand-in for Vuforia's native QCARWrapper library: it answers as a present camera. Every call
   succeeds, and video modes read back a fixed size and frame rate. */
typedef struct { int width, height; float frameRate; } __attribute__((packed)) VideoModeData;

int cameraDeviceInitCamera(void) { return 1; }
int cameraDeviceDeinitCamera(void) { return 1; }
int cameraDeviceStartCamera(void) { return 1; }
int cameraDeviceStopCamera(void) { return 1; }
int cameraDeviceGetNumVideoModes(void) { return 3; }
void cameraDeviceGetVideoMode(int idx, VideoModeData *mode)
{
    mode->width = 640;
    mode->height = 480;
    mode->frameRate = 30.0f;
}
int cameraDeviceSelectVideoMode(int idx) { return 1; }
int cameraDeviceSetFlashTorchMode(int on) { return 1; }
int cameraDeviceSetFocusMode(int focusMode) { return 1; }
int qcarSetFrameFormat(int format, int enabled) { return 1; }
