/*
 * Keeps the XNA FrameworkDispatcher pumped while the class is registered as an application
 * service. StartService and StopService start and stop a DispatcherTimer, and each tick calls
 * FrameworkDispatcher.Update.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Xna.Framework;

namespace WPClientSDK
{
    public class XNAAsyncDispatcher : IApplicationService
    {
        private DispatcherTimer frameworkDispatcherTimer;
        /// <summary>
        /// The interval sets how often Update runs. The timer is only created here and does not
        /// tick until StartService.
        /// </summary>
        public XNAAsyncDispatcher(TimeSpan dispatchInterval)
        {
            this.frameworkDispatcherTimer = new DispatcherTimer();
            this.frameworkDispatcherTimer.Tick += frameworkDispatcherTimer_Tick;
            this.frameworkDispatcherTimer.Interval = dispatchInterval;
        }
        void IApplicationService.StartService(ApplicationServiceContext context)
        {
            this.frameworkDispatcherTimer.Start();
        }
        void IApplicationService.StopService()
        {
            this.frameworkDispatcherTimer.Stop();
        }

        private void frameworkDispatcherTimer_Tick(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
        }
    }
}
