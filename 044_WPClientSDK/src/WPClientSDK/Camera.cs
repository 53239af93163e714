using System;
using System.Windows.Media.Imaging;

namespace WPClientSDK
{
    /// <summary>
    /// The phone's camera as a source of preview frames for the VideoPlayerControl. Frames come
    /// from the phone's capture source (CaptureSourceCommon), which needs the phone platform and is
    /// not in the desktop build, so there Start and Stop change nothing and no frame arrives.
    /// </summary>
    public class Camera
    {
        public event EventHandler<GenericEventArgs<WriteableBitmap>> VideoSampleReady;

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
