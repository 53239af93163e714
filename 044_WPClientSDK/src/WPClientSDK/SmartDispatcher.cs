using System;
using System.ComponentModel;
using System.Windows;

namespace WPClientSDK
{
    public class SmartDispatcher
    {
        /// <summary>
        /// Executes an action. If current thread execution of the SmartDispatcher is the UI thread, the method will execute the action on the current thread.
        /// Like this method could use in a lock block.
        /// </summary>
        /// <param name="action">The action that will execute in the UI thread.</param>
        public static void BeginInvoke(Action action)
        {
            // Runs inline on the UI thread and in the designer, where there is no running
            // dispatcher. Elsewhere it is queued, so the action may run after this returns.
            if (Deployment.Current.Dispatcher.CheckAccess() || DesignerProperties.IsInDesignTool)
                action();
            else
                Deployment.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
