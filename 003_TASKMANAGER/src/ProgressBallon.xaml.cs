using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using H.NotifyIcon;
using TASK_MANAGER.Initialization;

namespace TASK_MANAGER
{
    /// <summary>
    /// Interaction logic for ProgressBallon.xaml
    /// </summary>
    public partial class ProgressBallon : UserControl
    {

        /// <summary>
        /// Callers advance the bar by invoking this delegate. Its handler is attached only in
        /// Loaded, so the field is null until the control has loaded.
        /// </summary>
        public MTD_ProgressBarStep StepAction;
        #region Public Properties

        /// <summary>
        /// The balloon text to display.
        /// </summary>
        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        public static readonly DependencyProperty BalloonTextProperty =
            DependencyProperty.Register("BalloonText", typeof(string), typeof(ProgressBallon),
            new FrameworkPropertyMetadata(""));

        #endregion

        public ProgressBallon()
        {
            InitializeComponent();

            // Need to hook into the balloon closing event, so that we can only show the
            // progress balloon when the close animation is not running.
            TaskbarIcon.AddBalloonClosingHandler(this,OnBalloonClosing);
            this.Loaded += new RoutedEventHandler(ProgressBallon_Loaded);
            FillForm();
        }

        private void FillForm()
        {
            string text = string.Empty;
            try
            {
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Init.LICENSE_TITLE);
            }
        }

        void ProgressBallon_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded event adds the handler again, so a control that is loaded more than once
            // runs it once per subscription.
            StepAction += new MTD_ProgressBarStep(ProgressBallon_StepAction);
        }

        /// <summary>
        /// Moves the bar to the step value and closes the balloon when the step equals the Maximum
        /// set by InitProgress. The return value is always 0.
        /// </summary>
        int ProgressBallon_StepAction(int i)
        {
            int j = 0;
            ProgrssbarAction.Value = i;

            if (i == ProgrssbarAction.Maximum)
            {
                CloseBallon();
            }
            return j;
        }
        /// <summary>
        /// count becomes the bar's Maximum, so with count 10 the step value 10 closes the balloon.
        /// Setting Text replaces the TaskName and Taskpath runs declared in XAML.
        /// </summary>
        public void InitProgress(int count, string task_name,string path, string image)
        {
            TaskMain.Text = task_name + " - " + path;
            ProgrssbarAction.Maximum = count;
            ProgrssbarAction.Minimum = 0;
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // image is appended to the component path as-is, so it must begin with a slash, as in
            // "/Images/a.png".
            string imgp = "pack://application:,,,/MT_BATCH_SYSTEM;component" + image;
            bmp.UriSource = new Uri(imgp);            
            bmp.EndInit();
            Img.Source = bmp;
            
        }
        #region - CLOSING FUNCTIONS -

        /// <summary>
        /// Set when the fade-out starts. Nothing here clears it, so once closing has begun,
        /// hovering no longer restarts the close timer.
        /// </summary>
        private bool isClosing = false;


        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            // Mark the event as user-handled to disable the default fade-out animation.
            e.Handled = true;

            // Informs the host of the fade-out state.
            this.isClosing = true;
        }

        /// <summary>
        /// Closes the popup once the fade-out animation completed.
        /// The animation was triggered in XAML through the attached
        /// BalloonClosing event.
        /// </summary>
        /// <param name="sender">Passed balloon</param>
        /// <param name="e">not used</param>
        private void OnFadeOutCompleted(object sender, EventArgs e)
        {

            // Assumes this control is the direct child of the Popup the tray icon opened for the
            // balloon. Any other parent makes the cast throw.
            Popup pp = (Popup) this.Parent;
            pp.IsOpen = false;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Works only while the control is shown as a tray balloon. Otherwise there is no
            // parent tray icon and the call fails.
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }
        /// <summary>
        /// CloseBalloon raises BalloonClosing, which starts FadeOut. The popup itself closes only
        /// in OnFadeOutCompleted.
        /// </summary>
        public void CloseBallon()
        {
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            
            if (this.isClosing) return;

            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);

            // the tray icon assigned this attached property to simplify access
            
            tb.ResetBalloonCloseTimer();
        }
        #endregion

    }

    
}
