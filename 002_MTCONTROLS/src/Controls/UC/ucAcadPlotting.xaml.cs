/*
 * A WPF user control for creating, editing, running and deleting an AutoCAD batch plotting task.
 * The editing constructor loads an existing MT_TaskBatch_ACAD into the controls through InitTask.
 * Save, run and delete each build a fresh MT_TaskBatch_ACAD from the current control values,
 * persist it through ManXml, and then rebuild the DataContext as a new MainWindowViewModel. Run
 * also passes the task to Main.MT_MULTI_TASKS.MakeTaskSingle. Errors come back from these calls in
 * an out or ref MSG string; a non-empty MSG is rethrown and shown in a message box, which skips
 * the remaining steps.
 */
using MT_CONTROLS.Buttons;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MT_CONTROLS.Controls.ItemsController;
using TASK_MANAGER;
using MT_CONTROLS.Controls.UC;
using TASK_MANAGER.Initialization;
using System.IO;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Business_Logic.Tasks;
using Main = TASK_MANAGER.Main;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucAcadPlotting.xaml
    /// </summary>
    public partial class ucAcadPlotting : UserControl
    {
        /// <summary>
        /// The run button passes this event to MakeTaskSingle as its callback. The only handler
        /// this control attaches is UcAcadPlotting_TaskState.
        /// </summary>
        public event MTD_TASK_STATE TaskState;

        /// <summary>
        /// Raised by btnTaskCancel_Click with the cancel button's own sender and arguments, so the
        /// hosting code decides what cancelling means.
        /// </summary>
        public event RoutedEventHandler clkCancel;

        /// <summary>
        /// A new dialog is created on every click of either path button, and it is read only
        /// straight after ShowDialog.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// The task given to the editing constructor. Only InitTask reads it; save, run and delete
        /// build new task objects instead of changing this one.
        /// </summary>
        MT_TaskBatch_ACAD curPublishTask_;
        /// <summary>
        /// True for the parameterless constructor and false for the editing one, and never changed
        /// afterwards. It selects the message shown after a save and makes delete do nothing.
        /// </summary>
        private bool is_new;

        /// <summary>
        /// Called last in both constructors, after InitializeComponent has created the named
        /// controls.
        /// </summary>
        private void FillToolTips()
        {
            btnTaskSave.ToolTip = "Save the current task.";
            btnTaskTest.ToolTip = "Run the current task.";
            btnPathIn.ToolTip = "Browse the folder containing the drawing files.";
            txtNameTask.ToolTip = "Display the name of the task";
            txtPagesetup.ToolTip = "Specify the named page setup from drawings to use in the current task.";
            txtLayout.ToolTip = "Specify the named layout from drawings to use in current task.";
            cmbTaskType.ToolTip = "Specifies type of task.";
            txtPathIn.ToolTip = "The folder containing drawing files.";
            txtPathOut.ToolTip = "Specifies where files are saved while running process.";
            TimeRun.ToolTip = "Timer schedule recurring tasks for execution.";
            optDaily.ToolTip = "Daily.";
            optWeekly.ToolTip = "Weekly";
            chkInprocess.ToolTip = "Enable in batch processing";
            btnTaskDelete.ToolTip = "Delete the current task.";
            txtDeviceTaskt.ToolTip = "Printer/plotter device name strongly available PC3 files or system printers from which you can take from your Autocad configuration.";
            chkWindowShow.ToolTip = "Take a look at the AutoCAD Core Console";
            btnBrowseFile.ToolTip = "Specifies drawing files for filter.";
            txtFileFilter.ToolTip = "Using filters";
        }

        /// <summary>
        /// Constructor for a new task. Controls keep their XAML defaults, and the task ID is
        /// generated on the first save or run.
        /// </summary>
        public ucAcadPlotting()
        {
            InitializeComponent();
            this.is_new = true;
            // Suggestions come from ManXml's collections, read through the type name. The editing
            // constructor assigns the same four lists.
            this.txtNameTask.AutoSuggestionList = ManXml.colTask;
            this.txtPagesetup.AutoSuggestionList = ManXml.colPagesetup;
            this.txtLayout.AutoSuggestionList = ManXml.colLayout;
            this.txtDeviceTaskt.AutoSuggestionList = ManXml.colDevice;

            this.FillToolTips();
        }

        /// <summary>
        /// Constructor for editing an existing task. The controls are filled from publishTask_
        /// before the suggestion lists and tooltips are set.
        /// </summary>
        public ucAcadPlotting(MT_TaskBatch_ACAD publishTask_)
        {
            InitializeComponent();
            this.curPublishTask_ = publishTask_;
            this.InitTask();
            this.is_new = false;
            this.txtNameTask.AutoSuggestionList = ManXml.colTask;
            this.txtPagesetup.AutoSuggestionList = ManXml.colPagesetup;
            this.txtLayout.AutoSuggestionList = ManXml.colLayout;
            this.txtDeviceTaskt.AutoSuggestionList = ManXml.colDevice;
            this.FillToolTips();
        }
        /// <summary>
        /// Copies each stored property of curPublishTask_ into its control. It returns at once when
        /// no task was given.
        /// </summary>
        private void InitTask()
        {
            if (curPublishTask_ == null) return;

            this.txtNameTask.Text = curPublishTask_.NAME;
            this.tskID.Content = curPublishTask_.ID;
            this.txtPagesetup.Text = this.curPublishTask_.PAGESETUP;
            // An empty stored LAYOUT leaves the layout box with its existing text rather than
            // blanking it. CheckNewTask refuses an empty layout on save.
            if (!string.IsNullOrEmpty(this.curPublishTask_.LAYOUT))
            {
                this.txtLayout.Text = this.curPublishTask_.LAYOUT;
            }
            this.txtDescr.Text = this.curPublishTask_.DESCRIPTION;
            this.txtFileFilter.Text = this.curPublishTask_.FILE_FILTER;
            this.cmbTaskType.SelectItem(curPublishTask_.TASK_TYPE);
            this.txtPathIn.Text = this.curPublishTask_.PATH_IN;
            this.txtPathOut.Text = this.curPublishTask_.PATH_OUT;
            this.mt_timer.SetTime(this.curPublishTask_.NEXT_TIME_ACTION);
            this.txtDeviceTaskt.Text = this.curPublishTask_.PLOT_DEVICE;
            this.chkWindowShow.IsChecked = this.curPublishTask_.SHOW_CONSOLE;
            // Only DAILY equal to true checks optDaily. On save, an unchecked optDaily is stored
            // as WEEKLY true and DAILY false.
            if (this.curPublishTask_.DAILY == true)
            {
                this.optDaily.IsChecked = true;
            }
            else
            {
                this.optDaily.IsChecked = false;
            }
            // Every state other than CANCEL shows as checked, and saving writes back only WAITING or
            // CANCEL, so any other stored state becomes WAITING on the next save.
            if (this.curPublishTask_.TASK_STATE != MT_TASK_STATE.CANCEL) this.chkInprocess.IsChecked = true;
            else this.chkInprocess.IsChecked = false;
            // Has3DDWF is a short flag, and only the value 1 checks the box. Save writes back 1 or
            // 0.
            if (this.curPublishTask_.Has3DDWF == 1) this.chk3d.IsChecked = true;
            else this.chk3d.IsChecked = false;
        }

        /// <summary>
        /// Only DWF_GEO allows 3D DWF; for every other type the box is also cleared so Has3DDWF
        /// is saved as 0.
        /// </summary>
        private void cmbTaskType_cmbSelectionChanged(object sender, EventArgs e)
        {

            // The combo box returns an MT_TASK value directly, so the switch compares enum
            // members.
            MT_TASK taks_ = this.cmbTaskType.GetSelectedItem();
            switch (taks_)
            {
                case MT_TASK.DWF_GEO:
                    this.chk3d.IsEnabled = true;
                    break;
                default:
                    this.chk3d.IsEnabled = false;
                    this.chk3d.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves txtPathIn unchanged. The chosen folder is only checked with
        /// Directory.Exists when CheckNewTask runs.
        /// </summary>
        private void btnPathIn_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPathIn.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of base names from the chosen drawings; this text is saved
        /// as FILE_FILTER. For example, picking C:\d\A1.dwg and C:\d\B2.dwg gives "A1,B2". The new
        /// list replaces any earlier text, and cancelling leaves the text as it was.
        /// </summary>
        private void btnBrowseFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.DefaultExt = ".dwg";
            dialog.Filter = "Drawings (*.dwg)|*.dwg";
            dialog.Multiselect = true;
            Nullable<bool> result = dialog.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                string filefilter_ = string.Empty;
                if (dialog.FileNames.Length > 0)
                {
                    for (int i = 0; i < dialog.FileNames.Length; i++)
                    {
                        filefilter_ += System.IO.Path.GetFileNameWithoutExtension(dialog.FileNames[i]) + ",";
                    }
                    // Each name was added with a trailing comma, so the final one is removed here.
                    filefilter_ = filefilter_.TrimEnd(',');
                    this.txtFileFilter.Text = filefilter_;
                }
                this.txtFileFilter.Text = filefilter_;
            }
        }

        /// <summary>
        /// Same pattern as btnPathIn_Click, but for the output folder.
        /// </summary>
        private void btnPathOut_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPathOut.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Keeps only the base name of the chosen .pc3 file; for example, C:\cfg\Plotter1.pc3
        /// becomes "Plotter1". The folder is not stored with the task.
        /// </summary>
        private void btnDeviceTask_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.DefaultExt = ".pc3";
            dialog.Filter = "AutoCAD plot device  (*.pc3)|*.pc3";
            Nullable<bool> result = dialog.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Path here is System.IO.Path, taken from the System.IO using directive.
                string filename = Path.GetFileNameWithoutExtension(dialog.FileName);
                this.txtDeviceTaskt.Text = filename;
            }
        }

        /// <summary>
        /// Checks the fields in this order: name, layout, plot device, input folder, output folder.
        /// The first failure focuses its control, throws, and is shown in a message box, and the
        /// method then returns false. Page setup, description and file filter are not checked.
        /// Directory.Exists returns false for empty text, so a blank path also fails.
        /// </summary>
        private bool CheckNewTask()
        {
            bool rst_ = false;
            string MSG = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(txtNameTask.Text))
                {
                    txtNameTask.Focus();
                    throw new ArgumentException("Add task name please...");
                }
                if (string.IsNullOrEmpty(this.txtLayout.Text))
                {
                    this.txtLayout.Focus();
                    throw new ArgumentException("Add layout name autocad...");
                }
                if (string.IsNullOrEmpty(this.txtDeviceTaskt.Text))
                {
                    this.txtDeviceTaskt.Focus();
                    throw new ArgumentException("Add plot device name autocad...");
                }
                if (!Directory.Exists(this.txtPathIn.Text))
                {
                    this.txtPathIn.Focus();
                    throw new ArgumentException(this.txtPathIn.Text + " is not a valid directory....");
                }
                if (!Directory.Exists(this.txtPathOut.Text))
                {
                    this.txtPathOut.Focus();
                    throw new ArgumentException(this.txtPathOut.Text + " is not a valid directory....");
                }
                rst_ = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
            return rst_;
        }

        /// <summary>
        /// Resets the form after a delete. Layout goes back to "Model", the type to PDF, the
        /// schedule to the current time, and daily is selected. chkInprocess, chk3d and
        /// chkWindowShow keep their states.
        /// </summary>
        private void ClearNewTask()
        {
            // With tskID empty, the next save or run generates a new GUID.
            this.tskID.Content = string.Empty;
            this.txtNameTask.Text = string.Empty;
            this.txtPagesetup.Text = string.Empty;
            this.txtLayout.Text = "Model";
            this.cmbTaskType.SelectItem(MT_TASK.PDF);
            this.txtPathIn.Text = string.Empty;
            this.txtPathOut.Text = string.Empty;
            this.txtDescr.Text = string.Empty;
            this.txtFileFilter.Text = string.Empty;
            this.mt_timer.SetTime(DateTime.Now);
            this.optDaily.IsChecked = true;
            this.txtDeviceTaskt.Text = string.Empty;
        }

        /// <summary>
        /// Builds and persists the task exactly as btnSave_Click does, then starts it through
        /// MakeTaskSingle with this control's Dispatcher and the TaskState event. It is refused
        /// while Main.MT_MULTI_TASKS.is_running is true.
        /// </summary>
        private void btnTaskRun_Click(object sender, RoutedEventArgs e)
        {
            string MSG = string.Empty;
            try
            {
                if (Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }
                if (!this.CheckNewTask()) return;
                MT_TaskBatch_ACAD task_ = new MT_TaskBatch_ACAD();
                // A missing ID gets a new GUID. It is written back into tskID, so later saves or
                // runs from this control send the same ID.
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid gid = Guid.NewGuid(); this.tskID.Content = gid.ToString();
                }
                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.PAGESETUP = txtPagesetup.Text.ToString();
                task_.LAYOUT = this.txtLayout.Text.ToString();
                task_.PATH_IN = this.txtPathIn.Text.ToString();
                task_.PATH_OUT = this.txtPathOut.Text.ToString();
                // Stored as a short: 1 when the box is checked, otherwise 0.
                task_.Has3DDWF = this.chk3d.IsChecked == true ? (short)1 : (short)0;
                task_.PLOT_DEVICE = this.txtDeviceTaskt.Text.ToString();
                task_.TASK_TYPE = cmbTaskType.GetSelectedItem();
                task_.DESCRIPTION = txtDescr.Text.ToString();
                task_.FILE_FILTER = txtFileFilter.Text.ToString();
                task_.MT_TASK_GROUP = MT_TASK_GROOP.PLOT;
                // Only two states are ever written: WAITING when in-process is checked and CANCEL
                // when it is not.
                if (this.chkInprocess.IsChecked == true)
                {
                    task_.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task_.TASK_STATE = MT_TASK_STATE.CANCEL;
                }
                // DAILY and WEEKLY are always stored as opposites, driven only by optDaily.
                if (this.optDaily.IsChecked == true)
                {
                    task_.DAILY = true;
                    task_.WEEKLY = false;
                }
                else
                {
                    task_.DAILY = false;
                    task_.WEEKLY = true;
                }
                task_.SHOW_CONSOLE = this.chkWindowShow.IsChecked == true ? true : false;
                task_.NEXT_TIME_ACTION = mt_timer.GetTime();
                // Both new and edited tasks go through remove and then add. A non-empty MSG from
                // either call is rethrown, so nothing after it runs.
                ManXml xml_ = new ManXml();
                xml_.RemoveAcadPlotTaskXML(task_, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                xml_.AdAcadPlotTaskXML(task_, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                // The view model is rebuilt after the XML changes. A failure reported through the
                // ref MSG aborts the run before the task is started.
                this.DataContext = new MainWindowViewModel(ref MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                // The handler is attached before the event's delegate is passed on, so
                // MakeTaskSingle receives a non-null TaskState.
                TaskState += new MTD_TASK_STATE(UcAcadPlotting_TaskState);
                Main.MT_MULTI_TASKS.MakeTaskSingle(task_, this.Dispatcher, TaskState, 0, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Receives the state callbacks raised for the started task. Both the task and the status
        /// are ignored.
        /// </summary>
        private void UcAcadPlotting_TaskState(MT_TaskBatch task, int status)
        {
        }

        /// <summary>
        /// Validates, builds and persists the task the same way btnTaskRun_Click does, but does not
        /// start it. It is refused while Main.MT_MULTI_TASKS.is_running is true.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string MSG = string.Empty;
            try
            {
                if (Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }
                if (!this.CheckNewTask()) return;
                MT_TaskBatch_ACAD task_ = new MT_TaskBatch_ACAD();
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid gid = Guid.NewGuid(); this.tskID.Content = gid.ToString();
                }
                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.PAGESETUP = txtPagesetup.Text.ToString();
                task_.LAYOUT = this.txtLayout.Text.ToString();
                task_.PATH_IN = this.txtPathIn.Text.ToString();
                task_.PATH_OUT = this.txtPathOut.Text.ToString();
                task_.TASK_TYPE = cmbTaskType.GetSelectedItem();
                task_.Has3DDWF = this.chk3d.IsChecked == true ? (short)1 : (short)0;
                task_.PLOT_DEVICE = this.txtDeviceTaskt.Text.ToString();
                task_.DESCRIPTION = txtDescr.Text.ToString();
                task_.FILE_FILTER = txtFileFilter.Text.ToString();
                task_.MT_TASK_GROUP = MT_TASK_GROOP.PLOT;
                if (this.chkInprocess.IsChecked == true)
                {
                    task_.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task_.TASK_STATE = MT_TASK_STATE.CANCEL;
                }
                if (this.optDaily.IsChecked == true)
                {
                    task_.DAILY = true;
                    task_.WEEKLY = false;
                }
                else
                {
                    task_.DAILY = false;
                    task_.WEEKLY = true;
                }
                task_.SHOW_CONSOLE = this.chkWindowShow.IsChecked == true ? true : false;
                task_.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml xml_ = new ManXml();
                xml_.RemoveAcadPlotTaskXML(task_, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                xml_.AdAcadPlotTaskXML(task_, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                this.DataContext = new MainWindowViewModel(ref MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                // The confirmation text depends only on which constructor made the control, not on
                // whether the ID was just generated.
                if (!this.is_new)
                {
                    MessageBox.Show("Task has been changed.", Init.LICENSE_TITLE);
                }
                else
                {
                    MessageBox.Show("New task has been added.", Init.LICENSE_TITLE);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Removes the task identified by the ID shown in tskID, then rebuilds the view model and
        /// clears the form. It is refused while a process is running and does nothing on a control
        /// made for a new task. No validation runs, and TASK_STATE, TASK_TYPE and SHOW_CONSOLE are
        /// not set on the object passed to the remove call.
        /// </summary>
        private void btnTaskDelete_Click(object sender, RoutedEventArgs e)
        {
            string MSG = string.Empty;
            try
            {
                if (Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }
                // A control from the parameterless constructor returns here silently, even after
                // its task has been saved.
                if (this.is_new) return;
                MT_TaskBatch_ACAD task_ = new MT_TaskBatch_ACAD();
                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.PAGESETUP = txtPagesetup.Text.ToString();
                task_.LAYOUT = this.txtLayout.Text.ToString();
                task_.PATH_IN = this.txtPathIn.Text.ToString();
                task_.PATH_OUT = this.txtPathOut.Text.ToString();
                task_.Has3DDWF = this.chk3d.IsChecked == true ? (short)1 : (short)0;
                task_.PLOT_DEVICE = this.txtDeviceTaskt.Text.ToString();
                task_.DESCRIPTION = txtDescr.Text.ToString();
                task_.FILE_FILTER = this.txtFileFilter.Text.ToString();
                task_.MT_TASK_GROUP = MT_TASK_GROOP.PLOT;
                if (this.optDaily.IsChecked == true)
                {
                    task_.DAILY = true;
                    task_.WEEKLY = false;
                }
                else
                {
                    task_.DAILY = false;
                    task_.WEEKLY = true;
                }
                task_.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml xml_ = new ManXml();
                xml_.RemoveAcadPlotTaskXML(task_, out MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                this.DataContext = new MainWindowViewModel(ref MSG);
                if (!string.IsNullOrEmpty(MSG))
                {
                    throw new ArgumentException(MSG);
                }
                // Reached only when both the remove and the view model rebuild reported no
                // message.
                ClearNewTask();
                MessageBox.Show("Task has been deleted.", Init.LICENSE_TITLE);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Forwards the click to clkCancel when it has a subscriber; otherwise the click does
        /// nothing.
        /// </summary>
        private void btnTaskCancel_Click(object sender, RoutedEventArgs e)
        {
            if (clkCancel != null)
                clkCancel(sender, e);
        }
    }
}
