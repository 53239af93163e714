/*
 * Wraps one shared CaptureSource as a singleton that delivers camera frames and microphone audio
 * to subscribers through the VideoImageReady and AudioSampleReady events. Start and Stop pass the
 * work to whichever BaseCaptureState object is held in CurrentState, and the state classes replace
 * that object as devices are switched on and off. Video runs as a loop that keeps itself going:
 * each completed or failed asynchronous image capture requests the next one while the source stays
 * Started. Audio arrives from a MemoryAudioSink in buffers. Each buffer is reduced to one channel
 * when the format is stereo, thinned from 44100 Hz toward 8000 Hz, and then raised to listeners.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPClientSDK.Log;
using System.Threading;
using System.Windows;
using System.Windows.Media.Effects;
using WPClientSDK;
using WPClientSDK.Recording;
using WPClientSDK.Recording.CaptureMachine;

namespace Ozeki.MediaGateway
{
    internal class CaptureSourceCommon
    {
        #region Event declaration
        /// <summary>
        /// Raised from the capture-completed handler with each new frame, before the next frame is
        /// requested.
        /// </summary>
        internal event EventHandler<GenericEventArgs<WriteableBitmap>> VideoImageReady;
        /// <summary>
        /// Raised once per sink buffer, after the samples have been reduced to mono and
        /// downsampled.
        /// </summary>
        internal event EventHandler<GenericEventArgs<byte[]>> AudioSampleReady;
        #endregion

        /// <summary>
        /// Read on every audio buffer; only a Channels value of 2 triggers the stereo-to-mono step.
        /// </summary>
        internal AudioFormat audioFormat;
        /// <summary>
        /// Replaced on every StartMic call; the old sink has its handler removed first, so a buffer
        /// is not reported twice.
        /// </summary>
        private MemoryAudioSink mAudioSink;
        private CaptureSource captureSource;
        /// <summary>
        /// Static flag checked under the lock in Start, so CurrentState is created as
        /// StateNoCapturing only on the first Start.
        /// </summary>
        private static bool initedState;
        private Logger logger;

        internal VideoCaptureDevice currentVideoDevice;
        internal AudioCaptureDevice currentAudioDevice;
        internal bool frameHalf;
        /// <summary>
        /// Created eagerly as the single instance; Start also uses it as its lock object.
        /// </summary>
        private static readonly CaptureSourceCommon instance = new CaptureSourceCommon();
        
        private int g;
        private int evencounter;
        /// <summary>
        /// Start and Stop delegate to this object, and the state classes assign the next state
        /// here.
        /// </summary>
        internal BaseCaptureState CurrentState
        {
            get;
            set;
        }

        #region Constructors
        /// <summary>
        /// Private, so Instance is the only way to reach the object. No devices are attached yet,
        /// and both capture handlers are wired once for the object's whole lifetime.
        /// </summary>
        private CaptureSourceCommon()
        {
            captureSource = new CaptureSource();
            captureSource.AudioCaptureDevice = null;
            captureSource.VideoCaptureDevice = null;
            captureSource.CaptureImageCompleted += new System.EventHandler<CaptureImageCompletedEventArgs>(captureSource_CaptureImageCompleted);
            captureSource.CaptureFailed += new System.EventHandler<System.Windows.ExceptionRoutedEventArgs>(captureSource_ImageCaptureFailed);
            logger = Logger.Instance;
        }

        #region Instance
        public static CaptureSourceCommon Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion

        #region Get Access
        /// <summary>
        /// Asks for device access and, if that returns false, still reports true when access was
        /// granted earlier.
        /// </summary>
        public static bool GetPermissionToCaptureDevice()
        {
            return CaptureDeviceConfiguration.RequestDeviceAccess()||CaptureDeviceConfiguration.AllowedDeviceAccess;
        }
        #endregion

        #endregion
        #region Public methods

        #region CommonCaptureInstance
        public CaptureSource CommonCaptureInstance
        {
            get
            {
                return captureSource;
            }
        }
        #endregion

        #region Start
        /// <summary>
        /// Creates the initial state lazily, then lets the state decide what starting this device
        /// type means; any exception is logged instead of thrown.
        /// </summary>
        public void Start(DeviceType deviceType)
        {
            try
            {
                lock (instance)
                {
                    if (!initedState)
                    {
                        CurrentState = new StateNoCapturing();
                        initedState = true;
                    }
                }
                CurrentState.Start(deviceType);
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.CaptureStartFailed, string.Format("An error occurred while capturesource was starting. Message: {0}", ce.Message));
            }
        }
        #endregion

        #region Stop
        /// <summary>
        /// Does nothing before the first Start, because CurrentState is still null then. The
        /// state's Stop runs on the capture source's dispatcher, so from another thread it is only
        /// queued, and this method can return before the stop has happened.
        /// </summary>
        public void Stop(DeviceType deviceType)
        {
            try
            {
                if (CurrentState != null)
                {

                    Invoke(() =>
                    {
                        CurrentState.Stop(deviceType);
                    });
                }
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.CaptureStopFailed, string.Format("An error occurred while capturesource was stopping. Message: {0}", ce.Message));
            }
        }
        #endregion
        #endregion

        #region Internal methods
        internal void SetVideoDevice(VideoCaptureDevice device)
        {
            try
            {
                currentVideoDevice = device;
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.SetVideoDeviceFailed, string.Format("An error occurred while it was setting video device. Message: {0}", ce.Message));
            }
        }

        internal void SetAudioDevice(AudioCaptureDevice device)
        {
            try
            {
                currentAudioDevice = device;
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.SetAudioDeviceFailed, string.Format("An error occurred while it was setting audio device. Message: {0}", ce.Message));
            }
        }
        /// <summary>
        /// Runs the action inline when the caller is already on the capture source's dispatcher
        /// thread, otherwise posts it with BeginInvoke; with no capture source nothing runs.
        /// </summary>
        private void Invoke(Action action)
        {
            if (captureSource != null)
            {
                if (captureSource.Dispatcher.CheckAccess())
                    action.Invoke();
                else
                    captureSource.Dispatcher.BeginInvoke(action);

            }
        }
        #endregion
        #region StartMic

        /// <summary>
        /// Stops the shared source, which video uses as well, attaches a fresh MemoryAudioSink to
        /// it and starts it again. Always returns true.
        /// </summary>
        internal bool StartMic()
        {
            captureSource.Stop(); 
            if (mAudioSink != null)
            {
                mAudioSink.OnBufferFulfill -= mAudioSink_OnBufferFulfill;
            }
            mAudioSink = new MemoryAudioSink();
            mAudioSink.CaptureSource = captureSource;
            mAudioSink.OnBufferFulfill += mAudioSink_OnBufferFulfill;
            captureSource.Start();
            return true;
        }
        /// <summary>
        /// Chooses the conversion from audioFormat.Channels: stereo buffers are first reduced to
        /// one channel, and any other layout goes straight to downsampling.
        /// </summary>
        private void mAudioSink_OnBufferFulfill(object sender, GenericEventArgs<byte[]> e)
        {
            if (audioFormat.Channels == 2)
            {
                var b1 = DownSampling(StereoToMono(e.Item));

                if (AudioSampleReady != null)
                    AudioSampleReady(this, new GenericEventArgs<byte[]>(b1));
            }
            else
            {
                var b2 = DownSampling(e.Item);
                if (AudioSampleReady != null)
                    AudioSampleReady(this, new GenericEventArgs<byte[]>(b2));
            }
        }

        /// <summary>
        /// Keeps the first two bytes of every four-byte stereo frame, which halves the length. For
        /// an 8-byte buffer the result has 4 bytes: data[0..1] followed by data[4..5].
        /// </summary>
        public byte[] StereoToMono(byte[] data)
        {
            byte[] ertek = new byte[data.Length / 2];
            for (int i = 0; i < ertek.Length / 2; i++)
            {
                ertek[i * 2] = data[i * 4];
                ertek[i * 2 + 1] = data[i * 4 + 1];
            }

            return ertek;
        }
        
        /// <summary>
        /// Picks every fifth two-byte sample (delta is 44100/8000 = 5.5125 truncated to 5) and then
        /// skips every eleventh pick. This keeps 10 of every 55 samples, a ratio of 5.5. The output
        /// size is data.Length / 5.5125 truncated, and writing stops once the array is full.
        /// </summary>
        private byte[] DownSampling(byte[] data)
        {
            double captureSourceSamplesPerSeconds = 44100;
            int smRateinHZ = 8000;
            double sampleConvert = captureSourceSamplesPerSeconds / smRateinHZ;
            double wantedDataLength = data.Length / sampleConvert;

            byte[] sendData = new byte[(int)wantedDataLength];

            int counter = 0;
            int delta = (int)sampleConvert;
            // A local counter, so the skip pattern starts again with each buffer.
            int evencounter = 0;
            for (int i = 0; i < data.Length / 2; i++)
            {
                // i*2 is a multiple of 5 only when i is, so this selects sample indexes 0, 5, 10
                // and so on.
                if ((i * 2) % delta == 0)
                {
                    if (evencounter == 10)
                    {
                        evencounter = 0;
                    }
                    else
                    {
                        ++evencounter;
                        // Example: a 4410-byte buffer gives an 800-byte array. 441 samples are
                        // selected and 401 kept, so the last kept sample does not fit and is
                        // dropped here.
                        if (counter + 1 < sendData.Length)
                        {
                            sendData[counter++] = data[i * 2];
                            sendData[counter++] = data[i * 2 + 1];
                        }
                    }
                }
            }
            return sendData;
        }

        private void int_to_binary(short x)
        {
            int i;
            int b = 32768;
            String s = "";
            for (i = 1; i <= 16; i++)
            {
                s += (((x & b) == 0) ? '0' : '1');
                x <<= 1;
                if ((i % 8 == 0) && (i != 16))
                    s += ' ';
                if (i == 16)
                    s += '\n';
            }
        }

        #endregion
        #region GetNextVideoImaget
        /// <summary>
        /// Requests one frame, and only while the source is Started; the result comes back through
        /// captureSource_CaptureImageCompleted.
        /// </summary>
        internal void GetNexVideoImage()
        {
            try
            {
                if (captureSource.State == CaptureState.Started)
                    captureSource.CaptureImageAsync();
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.GetNextVideoImageFailed, string.Format("An error occurred while it was trying to get next video image. Message: {0}", ce.Message));
            }
        }
        #endregion

        #region CaptureSourceImageCaptureFailed
        /// <summary>
        /// Keeps the loop alive after a failed frame by asking for another image, again only while
        /// Started.
        /// </summary>
        private void captureSource_ImageCaptureFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            try
            {
                if (captureSource.State == CaptureState.Started)
                    captureSource.CaptureImageAsync();
            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.VideoImageCaptureFailed, string.Format("An error occurred while it was capturing video. Message: {0}", ce.Message));
            }
        }
        #endregion

        #region CaptureSourceImageCaptureCompleted
        /// <summary>
        /// Ignores frames that finish after the source has left the Started state, which ends the
        /// capture loop. Otherwise hands the bitmap to subscribers and requests the next frame. If
        /// a subscriber throws, the exception is logged and the loop also stops, because the next
        /// request is skipped.
        /// </summary>
        private void captureSource_CaptureImageCompleted(object sender, System.Windows.Media.CaptureImageCompletedEventArgs e)
        {
            if (captureSource.State != CaptureState.Started)
                return;

            try
            {
                if (VideoImageReady != null)
                    VideoImageReady(this, new GenericEventArgs<WriteableBitmap>(e.Result));
                GetNexVideoImage();


            }
            catch (Exception ce)
            {
                logger.LogEvent(LogCodes.VideoImageCaptureCompletedFailed, string.Format("An error occurred while it was processing captured image. Message: {0}", ce.Message));
            }


        }

        private void Tick(object state)
        {
            Interlocked.Exchange(ref g, 0);
        }
        #endregion
    }
}
