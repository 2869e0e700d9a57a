using System;
using System.Windows;
using H.NotifyIcon;
using TASK_MANAGER;
using TASK_MANAGER.Initialization;


namespace MT_BATCH_SYSTEM
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Set once at startup from the "NotifyIcon" resource; it is cleared to null when the
        /// window finds a second instance running or when the exit command is read.
        /// </summary>
        public static TaskbarIcon notifyIcon;
        protected override void OnStartup(StartupEventArgs e)
        {
            string _ERR_;
            _ERR_ = string.Empty;
            try { 
            base.OnStartup(e);
               notifyIcon = (TaskbarIcon)FindResource("NotifyIcon");
               // An icon kept in resources shows in the tray only once it is created.
               notifyIcon.ForceCreate(false);
               // Any error text reported by initialization is turned into an exception, so a
               // failed init is shown to the user and startup goes on, which leaves Settings
               // open to mend it.
               Init.InitMain(out _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }
        protected override void OnExit(ExitEventArgs e)
        {

            System.Windows.Application.Current.MainWindow = null;

            if (notifyIcon != null)
                notifyIcon.Dispose(); //the icon would clean up automatically, but this is cleaner

            base.OnExit(e);

            // The exit path forces two collections plus a finalizer wait after the base exit has
            // run.
            GC.Collect();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

    }
}
