/*
 * State used while only the camera is capturing. A microphone Start adds audio and moves to the
 * combined audio-video state, and a camera Stop shuts video down; other device types are ignored
 * by both methods.
 */
using WPClientSDK.Recording;
using WPClientSDK.Log;

namespace WPClientSDK.Recording.CaptureMachine
{
    public class StateVideoCapturing:BaseCaptureState
    {
        /// <summary>
        /// Logs on construction, so every transition into this state is recorded.
        /// </summary>
        public StateVideoCapturing()
        {
            logger.LogEvent(LogCodes.InVideoCapturingState, "In video capturing state.");
        }
 
        /// <summary>
        /// Starts the microphone only when the source is Stopped, but moves to
        /// StateAudioVideoCapturing either way.
        /// </summary>
        internal override void Start(DeviceType deviceType)
        {
            if (deviceType == DeviceType.Microphone)
            {
                StopWithoutStateChanged();
                SetOnAudioDevice();
                if (captureSource.State==CaptureState.Stopped)
                {
                    common.StartMic();
                }
                
                common.CurrentState = new StateAudioVideoCapturing();
            }
        }

        internal override void Stop(DeviceType deviceType)
        {
            if (deviceType == DeviceType.Camera)
            {
                base.Stop(deviceType);
                SetOffVideoDevice();
            }
        }

        private void StopWithoutStateChanged()
        {
            if (captureSource.Dispatcher.CheckAccess())
                captureSource.Stop();
            else
                captureSource.Dispatcher.BeginInvoke(() =>
                    {
                        captureSource.Stop();
                    });
        }
    }
}
