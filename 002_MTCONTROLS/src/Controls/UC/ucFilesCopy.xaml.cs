/*
 * Provides the form for creating, editing, saving, running and deleting a copy-files batch task.
 * The constructor that takes a task loads it into the controls through InitTask. Save, run and
 * delete each build a fresh MT_TaskBatch_CopyFiles from the current control values, write it
 * through ManXml, then replace DataContext with a new MainWindowViewModel so the view reloads. Run
 * also hands the task to MT_MULTI_TASKS.MakeTaskSingle. All three refuse while
 * MT_MULTI_TASKS.is_running is set, turn any non-empty out error string into an exception, and
 * report it in a message box from a single catch.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using MT_CONTROLS.Controls.ItemsController;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.Tasks;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.Main;

namespace MT_CONTROLS.Controls.UC
{
    public partial class ucFilesCopy : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Replaced with a new dialog on every browse click, so no previously selected path carries
        /// over between the input and output buttons.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog1;

        /// <summary>
        /// Set only by the editing constructor and read only by InitTask; save, run and delete
        /// never update it but build a new task object from the controls instead.
        /// </summary>
        private MT_TaskBatch_CopyFiles curCopyTask_;

        /// <summary>
        /// True only when built by the parameterless constructor; it makes delete return without
        /// doing anything and chooses the wording of the save confirmation.
        /// </summary>
        private bool is_new;

        /// <summary>
        /// Handed as a delegate to MT_MULTI_TASKS.MakeTaskSingle when the task is run.
        /// </summary>
        public event TASK_MANAGER.MTD_TASK_STATE TaskState;
        /// <summary>
        /// Raised by the cancel button so the hosting view can react; this control does nothing
        /// else on cancel.
        /// </summary>
        public event RoutedEventHandler clkCancel;

        public ucFilesCopy()
        {
            InitializeComponent();

            // initialize first as we only create tasks
            this.is_new = true;

            // fill auto complete from xml task
            txtNameTask.AutoSuggestionList = ManXml.colTask;

            // fill tooltips for current content
            FillToolTips();
        }

        /// <summary>
        /// Editing constructor: the task is stored before InitTask runs, because InitTask reads
        /// curCopyTask_ and returns at once when it is null.
        /// </summary>
        public ucFilesCopy(MT_TaskBatch_CopyFiles copyTask_)
        {
            InitializeComponent();

            // store in current variable
            this.curCopyTask_ = copyTask_;

            // intialize controls
            InitializeComponent();

            // initialize current content
            InitTask();

            this.is_new = false;

            // fill auto complete from xml task
            txtNameTask.AutoSuggestionList = ManXml.colTask;

            // fill tooltips for current content
            FillToolTips();
        }

        /// <summary>
        /// Sets fixed hover text for the buttons, path boxes, timer and schedule options; it is
        /// called from both constructors after the controls exist.
        /// </summary>
        private void FillToolTips()
        {
            btnTaskSave.ToolTip = "Save the current task.";
            btnTaskTest.ToolTip = "Run the current task.";
            btnPathIn.ToolTip = "Browse the folder containing the drawing files.";
            txtNameTask.ToolTip = "Display the name of the task";
            txtPathIn.ToolTip = "The folder containing drawing files.";
            txtPathOut.ToolTip = "Specifies where files are saved while running process.";
            TimeRun.ToolTip = "Timer schedule recurring tasks for execution.";
            optDaily.ToolTip = "Daily.";
            optWeekly.ToolTip = "Weekly";
            chkInprocess.ToolTip = "Enable in batch processing";
            btnTaskDelete.ToolTip = "Delete the current task.";
        }

        /// <summary>
        /// Copies the stored task into the controls; the schedule radio state comes from DAILY
        /// alone, and WEEKLY is not read.
        /// </summary>
        private void InitTask()
        {
            if (curCopyTask_ == null) return;

            txtNameTask.Text = curCopyTask_.NAME;
            tskID.Content = curCopyTask_.ID;
            txtDescr.Text = curCopyTask_.DESCRIPTION;
            txtFileFilter.Text = curCopyTask_.FILE_FILTER;
            txtPathIn.Text = curCopyTask_.PATH_IN;
            txtPathOut.Text = curCopyTask_.PATH_OUT;

            // The timer control is loaded with the task's next run time, which save and run later
            // read back through GetTime.
            mt_timer.SetTime(curCopyTask_.NEXT_TIME_ACTION);

            if (curCopyTask_.DAILY == true)
            {
                optDaily.IsChecked = true;
            }
            else
            {
                optDaily.IsChecked = false;
            }

            // Every state except CANCEL shows as enabled. Save maps a checked box back to
            // WAITING, so re-saving moves a task in any other state to waiting.
            if (curCopyTask_.TASK_STATE != MT_TASK_STATE.CANCEL)
            {
                chkInprocess.IsChecked = true;
            }
            else
            {
                chkInprocess.IsChecked = false;
            }
        }

        private void cmbTaskType_cmbSelectionChanged(object sender, EventArgs e)
        {
            MT_TASK selTask = MT_TASK.COPY_FILES;
        }

        /// <summary>
        /// Opens a folder picker; the input path box changes only when the dialog returns OK, so
        /// cancelling keeps whatever path was already there.
        /// </summary>
        private void btnPathIn_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPathIn.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the input picker but writes to the output path box.
        /// </summary>
        private void btnPathOut_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPathOut.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Checks, in this order, that a task name is present, that the input folder exists and
        /// that the output folder exists; the first failure focuses that field, shows its message
        /// and returns false. Directory.Exists is false for an empty path, so with name "Backup", a
        /// valid input folder and an empty output box, the output box gets focus and the message is
        /// " is not a valid directory....".
        /// </summary>
        private bool CheckNewTask()
        {
            bool isOK = false;

            string errorResult = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(txtNameTask.Text))
                {
                    txtNameTask.Focus();

                    throw new ArgumentException("Add task name please...");
                }

                if (!Directory.Exists(txtPathIn.Text))
                {
                    txtPathIn.Focus();

                    throw new ArgumentException(txtPathIn.Text + " is not a valid directory....");
                }

                if (!Directory.Exists(txtPathOut.Text))
                {
                    txtPathOut.Focus();

                    throw new ArgumentException(txtPathOut.Text + " is not a valid directory....");
                }

                isOK = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }

            return isOK;
        }

        /// <summary>
        /// Resets the form after a delete: blank ID, text and paths, timer at the current time and
        /// the daily option selected; the enabled checkbox and is_new keep their values.
        /// </summary>
        private void ClearNewTask()
        {
            // ompty new task
            tskID.Content = string.Empty;
            txtNameTask.Text = string.Empty;
            txtPathIn.Text = string.Empty;
            txtPathOut.Text = string.Empty;
            txtDescr.Text = string.Empty;
            txtFileFilter.Text = string.Empty;

            mt_timer.SetTime(DateTime.Now);

            optDaily.IsChecked = true;
        }

        /// <summary>
        /// Saves the task exactly as the save button does, then starts it at once through the task
        /// manager.
        /// </summary>
        private void btnTaskRun_Click(object sender, RoutedEventArgs e)
        {
            string errorResult = string.Empty;

            try
            {
                if (TASK_MANAGER.Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }

                // CheckNewTask shows its own message, so a failed check returns without reaching
                // the catch.
                if (!CheckNewTask()) return;

                // Initialize variable

                MT_TaskBatch_CopyFiles curCopyTask = new MT_TaskBatch_CopyFiles();

                // An empty ID label means the task has never been stored; a new GUID is written
                // back to the label so a later save or delete in the same form uses the same ID.
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    tskID.Content = Guid.NewGuid().ToString();
                }

                curCopyTask.ID = tskID.Content.ToString();
                curCopyTask.NAME = txtNameTask.Text;
                curCopyTask.PATH_IN = txtPathIn.Text;
                curCopyTask.PATH_OUT = txtPathOut.Text;
                curCopyTask.TASK_TYPE = MT_TASK.COPY_FILES;
                curCopyTask.DESCRIPTION = txtDescr.Text;
                curCopyTask.FILE_FILTER = txtFileFilter.Text;
                curCopyTask.MT_TASK_GROUP = MT_TASK_GROOP.FILE_SYSTEM;

                // The checkbox maps to exactly two states: checked gives WAITING, unchecked gives
                // CANCEL.
                if (chkInprocess.IsChecked == true)
                {
                    curCopyTask.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    curCopyTask.TASK_STATE = MT_TASK_STATE.CANCEL;
                }

                // DAILY and WEEKLY are always set as opposites, following only whether the daily
                // option is checked.
                if (optDaily.IsChecked == true)
                {
                    curCopyTask.DAILY = true;
                    curCopyTask.WEEKLY = false;
                }
                else
                {
                    curCopyTask.DAILY = false;
                    curCopyTask.WEEKLY = true;
                }

                // Only the run path sets SHOW_CONSOLE; the save path leaves it at the task's
                // default.
                curCopyTask.SHOW_CONSOLE = false;

                curCopyTask.NEXT_TIME_ACTION = mt_timer.GetTime();

                // insert information in tasks
                ManXml newXML = new ManXml();

                // The stored entry is removed before the new one is added; an error from either
                // step stops the sequence before the view is reloaded.
                newXML.RemoveCopyFilesTaskXML(curCopyTask, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                newXML.AddCopyFilesTaskXML(curCopyTask, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // fille tasks with files
                this.DataContext = new MainWindowViewModel(ref errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // Subscribing gives the TaskState delegate a target, so it is not null when passed
                // to MakeTaskSingle; each run click adds one more subscription of the same empty
                // handler.
                TaskState += UcAcadPlotting_TaskState;

                // send to creator
                TASK_MANAGER.Main.MT_MULTI_TASKS.MakeTaskSingle(curCopyTask, this.Dispatcher, TaskState, 0, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }

        }

        /// <summary>
        /// Subscribed to TaskState by the run button; it ignores the reported task and status.
        /// </summary>
        private void UcAcadPlotting_TaskState(MT_TaskBatch task, int status)
        {
        }

        /// <summary>
        /// Builds the task from the form, replaces its stored entry, reloads the view and confirms;
        /// unlike run it does not start the task.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string errorResult = string.Empty;

            try
            {
                if (TASK_MANAGER.Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }

                if (!CheckNewTask()) return;

                // Initialize variable

                MT_TaskBatch_CopyFiles curCopyTask = new MT_TaskBatch_CopyFiles();

                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    tskID.Content = Guid.NewGuid().ToString();
                }

                curCopyTask.ID = tskID.Content.ToString();
                curCopyTask.NAME = txtNameTask.Text;
                curCopyTask.PATH_IN = txtPathIn.Text;
                curCopyTask.PATH_OUT = txtPathOut.Text;
                curCopyTask.TASK_TYPE = MT_TASK.COPY_FILES;
                curCopyTask.DESCRIPTION = txtDescr.Text;
                curCopyTask.FILE_FILTER = txtFileFilter.Text;
                curCopyTask.MT_TASK_GROUP = MT_TASK_GROOP.FILE_SYSTEM;

                if (chkInprocess.IsChecked == true)
                {
                    curCopyTask.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    curCopyTask.TASK_STATE = MT_TASK_STATE.CANCEL;
                }

                if (optDaily.IsChecked == true)
                {
                    curCopyTask.DAILY = true;
                    curCopyTask.WEEKLY = false;
                }
                else
                {
                    curCopyTask.DAILY = false;
                    curCopyTask.WEEKLY = true;
                }

                curCopyTask.NEXT_TIME_ACTION = mt_timer.GetTime();

                // insert information in tasks
                ManXml newXML = new ManXml();

                newXML.RemoveCopyFilesTaskXML(curCopyTask, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                newXML.AddCopyFilesTaskXML(curCopyTask, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // fille tasks with files
                this.DataContext = new MainWindowViewModel(ref errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // The confirmation depends on which constructor built the control; a task first
                // saved from a new form keeps getting the "added" wording on later saves.
                if (!is_new)
                {
                    System.Windows.MessageBox.Show("Task has been changed.", Init.LICENSE_TITLE);
                }
                else
                {
                    System.Windows.MessageBox.Show("New task has been added.", Init.LICENSE_TITLE);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Removes the task shown in the form from storage; a control opened as new returns
        /// silently, since it has no stored task.
        /// </summary>
        private void btnTaskDelete_Click(object sender, RoutedEventArgs e)
        {
            string errorResult = string.Empty;

            try
            {
                if (TASK_MANAGER.Main.MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");
                }

                // This return sits inside the try, so a new form gives no message at all.
                if (this.is_new) return;

                // Only the ID is read from the label here; the other fields are copied from the
                // form as it stands, and TASK_STATE is left unset.
                MT_TaskBatch_CopyFiles curCopyTask = new MT_TaskBatch_CopyFiles();

                curCopyTask.TASK_TYPE = MT_TASK.COPY_FILES;

                // common information
                curCopyTask.ID = tskID.Content.ToString();
                curCopyTask.NAME = txtNameTask.Text;
                curCopyTask.PATH_IN = txtPathIn.Text;
                curCopyTask.PATH_OUT = txtPathOut.Text;
                curCopyTask.DESCRIPTION = txtDescr.Text;
                curCopyTask.FILE_FILTER = txtFileFilter.Text;

                curCopyTask.MT_TASK_GROUP = MT_TASK_GROOP.FILE_SYSTEM;

                if (optDaily.IsChecked == true)
                {
                    curCopyTask.DAILY = true;
                    curCopyTask.WEEKLY = false;
                }
                else
                {
                    curCopyTask.DAILY = false;
                    curCopyTask.WEEKLY = true;
                }
                curCopyTask.NEXT_TIME_ACTION = mt_timer.GetTime();

                // insert information in tasks
                ManXml newXML = new ManXml();

                newXML.RemoveCopyFilesTaskXML(curCopyTask, out errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // fille tasks with files
                this.DataContext = new MainWindowViewModel(ref errorResult);

                if (!string.IsNullOrEmpty(errorResult))
                {
                    throw new ArgumentException(errorResult);
                }

                // Clearing after the reload leaves the form blank.
                ClearNewTask();

                System.Windows.MessageBox.Show("Task has been deleted.", Init.LICENSE_TITLE);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Forwards the original sender and arguments to any clkCancel subscriber; with no
        /// subscriber the click does nothing.
        /// </summary>
        private void btnTaskCancel_Click(object sender, RoutedEventArgs e)
        {
            // cancel what id doing.
            if (clkCancel != null)
                clkCancel(sender, e);
        }
    }
}
