// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        private string mName;
        private bool mIsFrontFacing;

        // Host side: a device the host puts in WebCamTexture.devices.
        public WebCamDevice(string name, bool isFrontFacing)
        {
            mName = name;
            mIsFrontFacing = isFrontFacing;
        }

        public string name { get { return mName; } }
        public bool isFrontFacing { get { return mIsFrontFacing; } }
    }

    // No camera is opened. Before its first Play the texture reports 16x16, as a camera does
    // before its first frame; after Play it reports the requested size.
    public class WebCamTexture : Texture
    {
        private static WebCamDevice[] sDevices = new WebCamDevice[0];

        private int mRequestedWidth;
        private int mRequestedHeight;
        private bool mHasStarted;

        internal WebCamTexture() { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            mRequestedWidth = requestedWidth > 0 ? requestedWidth : 640;
            mRequestedHeight = requestedHeight > 0 ? requestedHeight : 480;
            this.requestedFPS = requestedFPS;
        }

        // Host side: the setter is the host's list of cameras (empty by default).
        public static WebCamDevice[] devices
        {
            get { return (WebCamDevice[])sDevices.Clone(); }
            set { sDevices = value == null ? new WebCamDevice[0] : (WebCamDevice[])value.Clone(); }
        }

        public string deviceName { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public override int width { get { return mHasStarted ? mRequestedWidth : 16; } }
        public override int height { get { return mHasStarted ? mRequestedHeight : 16; } }

        public void Play()
        {
            isPlaying = true;
            mHasStarted = true;
        }

        public void Pause() { isPlaying = false; }

        public void Stop() { isPlaying = false; }
    }
}
