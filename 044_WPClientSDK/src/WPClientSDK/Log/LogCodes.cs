using System;
using System.Linq;

namespace WPClientSDK.Log
{
    /// <summary>
    /// Codes 1000 to 1015 cover connection, stream receiver and capture-device failures; codes from
    /// 3000 up cover debugging, capture state and media-connection invoke errors. Values are
    /// explicit, so inserting a member does not shift existing codes.
    /// </summary>
    internal enum LogCodes
    {
        /// <summary>
        /// When LiveNowConnect connection is not success.
        /// </summary>
        ConnectionFailed = 1000,

        /// <summary>
        /// When stream receiver has no client to receive data from.
        /// </summary>
        StreamReceiverNoClient = 1001,
        /// <summary>
        /// Invoking some method on the stream receiver failed.
        /// </summary>
        StreamReceiverInvokeMethodFailed = 1002,

        /// <summary>
        /// Camera failed to create the camera capture source. It throws an ArgumentException.
        /// </summary>
        GetCameraFailed = 1003,
        /// <summary>
        /// Camera is not found.
        /// </summary>
        CameraNoDetected = 1004,
        /// <summary>
        /// Camera failed to create the camera capture source with device name.
        /// </summary>
        GetCamerawithName = 1005,
        /// <summary>
        /// Microphone failed to create the audio capture source. It throws an ArgumentException.
        /// </summary>
        GetMicrophoneFailed = 1006,
        /// <summary>
        /// Microphone is not found.
        /// </summary>
        MicrophoneNoDetected = 1007,
        /// <summary>
        /// Microphone failed to create the audio capture source with device name.
        /// </summary>
        GetMicrophoneWithName = 1008,
        /// <summary>
        /// Capturing access denied, user denided access message.
        /// </summary>
        CaptureDenided = 1009,
        /// <summary>
        /// Camera failed to set it's use for video.
        /// </summary>
        SetVideoDeviceFailed = 1010,
        /// <summary>
        /// Microphone failed to set it's use for audio.
        /// </summary>
        SetAudioDeviceFailed = 1011,
        /// <summary>
        /// Failed to start both audio and video capture devices.
        /// </summary>
        CaptureStartFailed = 1012,
        /// <summary>
        /// Failed to stop both audio and video capture devices.
        /// </summary>
        CaptureStopFailed = 1013,
        /// <summary>
        /// Failed to create a video image from the video capture source.
        /// </summary>
        VideoImageCaptureFailed = 1014,
        /// <summary>
        /// Failed to create a video image from the video capture source.
        /// The receiving process fails.
        /// </summary>
        VideoImageCaptureCompletedFailed = 1015,     
        /// <summary>
        /// From here the values start a separate 3000 block rather than continuing the 1000
        /// sequence.
        /// </summary>
        TempDebug = 3000,
        GetNextVideoImageFailed = 3001,
        InVideoCapturingState = 3002,
        InAudioCapturingState = 3003,
        InNoCapturingState = 3004,
        ERROR_MediaConnectionInvokeMethodNoClient = 3005,
        ERROR_MediaConnectionIvokeMethodParamMismatch = 3006
    }
}
