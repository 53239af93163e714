/*
 * Shows video in camImage from either a local camera preview or frames received through a
 * MediaStreamReceiver. Attaching a receiver swaps the subscribed video handler. Each received byte
 * array is written into the shared stream and decoded on the dispatcher. AttachCamera subscribes
 * to a camera and starts it, and detaching stops it. Reset blanks the image through the
 * dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace WPClientSDK
{
    public partial class VideoPlayerControl : UserControl
    {
        Camera camera;
        MediaStreamReceiver mediaStream;
        /// <summary>
        /// Every received frame is written into this one stream, so there is a single frame buffer
        /// per control; each frame is decoded into a new BitmapImage, as one initializes only once.
        /// </summary>
        MemoryStream ms = new MemoryStream();
        BitmapImage bi = new BitmapImage();

        public VideoPlayerControl()
        {
            InitializeComponent();
        }

        public void AttachMediaStreamReceiver(MediaStreamReceiver parStreamReceiver)
        {
            // Null detaches the current receiver: its handlers come off, the field is cleared and
            // the image is blanked. When nothing is attached, the call does nothing.
            if (parStreamReceiver == null)
            {
                if (mediaStream != null)
                {
                    this.mediaStream.InternalVideoMediaDataReceived -= mediaStream_InternalVideoMediaDataReceived;
                    this.mediaStream.InternalMediaDataReceivedClosed -= mediaStream_InternalMediaDataReceivedClosed;

                    mediaStream = null;
                    Reset();
                }
            }
            else
            {
                if (mediaStream == null)
                {
                    SetOn(parStreamReceiver);
                }
                else
                {
                    // An existing receiver is unhooked and the image blanked before the new one is
                    // subscribed, so only one receiver feeds the control.
                    Setoff();
                    SetOn(parStreamReceiver);
                }
            }
        }

        /// <summary>
        /// Exceptions from unhooking are swallowed here, so the code raising the close event never
        /// receives them.
        /// </summary>
        void mediaStream_InternalMediaDataReceivedClosed(object sender, EventArgs e)
        {
            try
            {
                Setoff();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The field is set before subscribing because Setoff later unhooks through that same
        /// field.
        /// </summary>
        void SetOn(MediaStreamReceiver parStreamReceiver)
        {
            this.mediaStream = parStreamReceiver;
            this.mediaStream.InternalVideoMediaDataReceived += mediaStream_InternalVideoMediaDataReceived;
        }

        /// <summary>
        /// Expects mediaStream to be non-null. It removes both handlers, drops the reference and
        /// blanks the image.
        /// </summary>
        void Setoff()
        {
            this.mediaStream.InternalVideoMediaDataReceived -= mediaStream_InternalVideoMediaDataReceived;
            this.mediaStream.InternalMediaDataReceivedClosed -= mediaStream_InternalMediaDataReceivedClosed;

            mediaStream = null;
            Reset();
        }

        void mediaStream_InternalVideoMediaDataReceived(object sender, GenericEventArgs<byte[]> e)
        {
            ViewReceivedImage(e.Item);
        }

        public void AttachCamera(Camera parCamera)
        {
            // Null detaches: any previous camera is unsubscribed and stopped, and the image is
            // blanked either way.
            if (parCamera == null)
            {
                if (camera != null)
                {
                    camera.VideoSampleReady -= camera_VideoSampleReady;
                    camera.Stop();
                    camera = null;
                }
                //In this case the user of the control requested the dettach of the previous camera.
                Reset();
                return;
            }

            // Only the first camera is taken. While one is attached, a call with a different
            // camera changes nothing.
            if (camera == null)
            {
                camera = parCamera;
                camera.VideoSampleReady += camera_VideoSampleReady;

                //Starting the capturing.
                camera.Start();
            }
        }

        void camera_VideoSampleReady(object sender, GenericEventArgs<WriteableBitmap> e)
        {
            // The frame is handed to the dispatcher because camImage belongs to the UI thread.
            this.Dispatcher.BeginInvoke(() =>
            {
                camImage.Source = e.Item;
            });
        }

        private void ViewReceivedImage(byte[] buffer)
        {
            try
            {
                // The bytes are written at the stream's current position. The dispatched callback
                // rewinds to zero after decoding, so the next frame writes from the start.
                ms.Write(buffer, 0, buffer.Length);
                this.Dispatcher.BeginInvoke(() =>
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so the shared stream can be
                    // rewound and reused without affecting the image already shown.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = ms;
                    bi.EndInit();
                    camImage.Source = bi;
                    ms.Seek(0, SeekOrigin.Begin);
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clearing the Image control source.
        /// </summary>
        public void Reset()
        {
            // Like the frame updates, the clearing runs on the dispatcher. An empty BitmapImage
            // replaces the current source.
            this.Dispatcher.BeginInvoke(() =>
            {
                if (camImage != null)
                {
                    BitmapImage img = new BitmapImage();
                    camImage.Source = img;
                }
            });
        }

    }
}
