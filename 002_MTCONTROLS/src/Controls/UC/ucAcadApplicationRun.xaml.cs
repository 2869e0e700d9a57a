/*
 * A WPF user control for editing one AutoCAD application batch task. It either starts blank or
 * fills its fields from an existing MT_TaskBatch_AcadApplic, and it uses dialogs to pick the
 * drawings folder, the application file and a drawing-name filter. Save, Run and Delete each build
 * a fresh task object from the current field values and write it through ManXml: they remove the
 * stored entry, add it back (except Delete), then replace the DataContext with a new
 * MainWindowViewModel. All three stop with a message while MT_MULTI_TASKS.is_running is set.
 * Validation failures and non-empty error strings become ArgumentExceptions, which each handler
 * catches and shows in a message box.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MT_CONTROLS.Controls.ItemsController;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.Tasks;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.Main;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucRunApplication.xaml
    /// </summary>
    public partial class ucRunApplication : UserControl
    {
        /// <summary>
        /// Shared by both folder-browse handlers; each click assigns a new dialog, so no earlier
        /// selection carries over.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

        /// <summary>
        /// Run subscribes its handler to this event and passes the event's delegate to
        /// MT_MULTI_TASKS.MakeTaskSingle.
        /// </summary>
        public event MTD_TASK_STATE TaskState;
        /// <summary>
        /// The task handed to the editing constructor; null for a blank control. Only InitTask
        /// reads it.
        /// </summary>
        MT_TaskBatch_AcadApplic curAppTask_;
        /// <summary>
        /// True for a control created blank and false once the editing constructor has finished.
        /// While true, Delete does nothing, and Save reports "added" instead of "changed". Saving
        /// never clears it, so a blank control keeps reporting "added" on every later save.
        /// </summary>
        bool is_new;

        /// <summary>
        /// Raised by the Cancel button so the hosting view can react; it is only raised when
        /// something has subscribed.
        /// </summary>
        public event RoutedEventHandler clkCancel;
        /// <summary>
        /// new App task
        /// </summary>

        public ucRunApplication()
        {
            InitializeComponent();
            is_new = true;
            // Task names from ManXml.colTask become the suggestions for the name box.
            txtNameTask.AutoSuggestionList = ManXml.colTask;
            FillToolTips();
        }

        /// <summary>
        /// existing App task
        /// </summary>
        /// <param name="appTask_"></param>
        public ucRunApplication(MT_TaskBatch_AcadApplic appTask_)
        {
            InitializeComponent();
            // is_new stays true while InitTask copies the fields and is set to false only
            // afterwards. This still happens when appTask_ is null and InitTask returns without
            // filling anything.
            is_new = true;
            txtNameTask.AutoSuggestionList = ManXml.colTask;

            curAppTask_ = appTask_;

            InitTask();
            is_new = false;
            txtNameTask.AutoSuggestionList = ManXml.colTask;
            FillToolTips();
        }

        /// <summary>
        /// tool tips
        /// </summary>
        void FillToolTips()
        {
            btnTaskSave.ToolTip = "Save the current task.";
            btnTaskTest.ToolTip = "Run the current task.";
            btnPathIn.ToolTip = "Browse the folder containing the drawing files.";
            txtNameTask.ToolTip = "Display the name of the task";
            cmbTaskType.ToolTip = "Specifies type of task.";
            txtPathIn.ToolTip = "The folder containing drawing files.";
            TimeRun.ToolTip = "Timer schedule recurring tasks for execution.";
            optDaily.ToolTip = "Daily.";
            optWeekly.ToolTip = "Weekly";
            chkInprocess.ToolTip = "Enable in batch processing";
            btnTaskDelete.ToolTip = "Delete the current task.";
            chkWindowShow.ToolTip = "Take a look at the AutoCAD Core Console";
            btnBrowseFile.ToolTip = "Specifies drawing files for filter.";
            txtFileFilter.ToolTip = "Using filters.";
            btnDeviceTask.ToolTip = "Select own custom applications(dll,arx,lsp,vlx,fas).";
            txtCommand.ToolTip = "Custom defined command or function.";
        }

        /// <summary>
        /// initialize task
        /// </summary>
        void InitTask()
        {
            // With no task there is nothing to copy, and the fields keep their XAML defaults.
            if (curAppTask_ == null) return;
            txtNameTask.Text = curAppTask_.NAME;
            tskID.Content = curAppTask_.ID;
            txtCommand.Text = curAppTask_.COMMAND;
            txtApplicationPath.Text = curAppTask_.PATH_APPLICATION;

            txtDescr.Text = curAppTask_.DESCRIPTION;
            txtFileFilter.Text = curAppTask_.FILE_FILTER;
            // The combo is set through its own SelectItem method. The selected type later decides
            // which file filter btnApplic_path offers.
            cmbTaskType.SelectItem(curAppTask_.TASK_TYPE);
            txtPathIn.Text = curAppTask_.PATH_IN;
            // The timer control shows the task's next scheduled run time and is read back with
            // GetTime when saving.
            mt_timer.SetTime(curAppTask_.NEXT_TIME_ACTION);
            chkWindowShow.IsChecked = curAppTask_.SHOW_CONSOLE;
            // Only optDaily is set here. On saving, an unchecked daily option is stored as WEEKLY
            // = true, so the two flags always stay opposite.
            if (curAppTask_.DAILY == true)
            {
                optDaily.IsChecked = true;

            }
            else
            {
                optDaily.IsChecked = false;
            }

            // Any state other than CANCEL shows as "In process". This matches saving, where
            // checked maps to WAITING and unchecked to CANCEL.
            if (curAppTask_.TASK_STATE != MT_TASK_STATE.CANCEL)
            {
                chkInprocess.IsChecked = true;
            }
            else
            {
                chkInprocess.IsChecked = false;
            }
        }

        /// <summary>
        /// select task
        /// </summary>
        private void cmbTaskType_cmbSelectionChanged(object sender, EventArgs e)
        {
        }
        #region buttons


        /// <summary>
        /// Path In dialog
        /// </summary>

        private void btnPathIn_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            var result = folderBrowserDialog1.ShowDialog();


            // Cancelling the dialog leaves txtPathIn unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPathIn.Text = folderBrowserDialog1.SelectedPath;

            }
        }

        /// <summary>
        /// Application path
        /// </summary>

        private void btnApplic_path(object sender, RoutedEventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // The file filter follows the selected task type: LISP accepts .lsp, .vlx and .fas,
            // NETDLL accepts .dll and ARX accepts .arx. Any other type, including UNDEFINED,
            // returns before any dialog opens, so a type must be chosen before browsing.
            switch (cmbTaskType.GetSelectedItem())
            {
                case MT_TASK.LISP:

                    {
                        openFileDialog1.DefaultExt = ".lsp";
                        openFileDialog1.Filter = "Autolisp (*.lsp)|*.lsp|Visual Lisp(*.vlx)|*.vlx|AutoLisp Compiled(*.fas)|*.fas";

                        break;
                    }

                case MT_TASK.NETDLL:

                    {
                        openFileDialog1.DefaultExt = ".dll";
                        openFileDialog1.Filter = "Dot Net (*.dll)|*.dll";

                        break;
                    }

                case MT_TASK.ARX:

                    {
                        openFileDialog1.DefaultExt = ".arx";
                        openFileDialog1.Filter = "ObjectArx (*.arx)|*.arx";

                        break;
                    }

                default:
                    {
                        return;
                    }
            }

            Nullable<bool> result = openFileDialog1.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true (OK) copies the chosen
            // path.
            if (result == true)
            {
                string filename = openFileDialog1.FileName;

                txtApplicationPath.Text = filename;

            }
        }
        /// <summary>
        /// Browse 
        /// </summary>

        private void btnBrowseFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.DefaultExt = ".dwg";
            fileDialog.Filter = "Drawings (*.dwg)|*.dwg";
            // Several drawings can be picked at once; together they make up the comma-separated
            // filter.
            fileDialog.Multiselect = true;


            Nullable<bool> result = fileDialog.ShowDialog();
            if (result == true)
            {
                string filter_ = string.Empty;
                // Only names are kept, without folder or extension. For example, picking
                // C:\d\plan1.dwg and C:\d\plan2.dwg builds "plan1,plan2,", and TrimEnd drops the
                // last comma to give "plan1,plan2".
                if (fileDialog.FileNames.Length != 0)
                {
                    for (int i = 0; i < fileDialog.FileNames.Length; i++)
                    {
                        filter_ = filter_ + Path.GetFileNameWithoutExtension(fileDialog.FileNames[i]) + ",";
                    }
                    filter_ = filter_.TrimEnd(',');
                }
                // The new filter replaces any text already in the box rather than adding to it.
                txtFileFilter.Text = filter_;

            }
        }
        /// <summary>
        /// Check new task
        /// </summary>

        bool CheckNewTask()
        {

            // Checks run in a fixed order: name, command, application file, input folder. The
            // first failure moves focus to that field, throws, and the exception is caught right
            // here, so callers only see false after the message has been shown. Task type and file
            // filter are not checked.
            bool result = false;
            string error_ = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(txtNameTask.Text))
                {
                    txtNameTask.Focus();
                    throw new ArgumentException("Add task name please...");
                }
                if (string.IsNullOrEmpty(txtCommand.Text))
                {
                    txtCommand.Focus();
                    throw new ArgumentException("Add command name or function ...");
                }
                // File.Exists also returns false for an empty or malformed path, so a blank
                // application path fails here.
                if (!File.Exists(txtApplicationPath.Text))
                {
                    txtApplicationPath.Focus();
                    throw new ArgumentException(txtApplicationPath.Text + " is not a valid application....");
                }
                // Directory.Exists likewise rejects an empty path, so the input folder must exist
                // at save time.
                if (!Directory.Exists(txtPathIn.Text))
                {
                    txtPathIn.Focus();
                    throw new ArgumentException(txtPathIn.Text + " is not a valid directory....");
                }
                result = true;

            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, Init.LICENSE_TITLE);

            }

            return result;
        }

        /// <summary>
        /// Clear task fields
        /// </summary>
        void ClearNewTask()
        {
            // Emptying the ID label means the next Save generates a new GUID instead of reusing
            // the deleted task's ID.
            tskID.Content = string.Empty;
            txtNameTask.Text = string.Empty;
            cmbTaskType.SelectItem(MT_TASK.UNDEFINED);
            txtPathIn.Text = string.Empty;
            txtDescr.Text = string.Empty;
            txtFileFilter.Text = string.Empty;
            // The schedule resets to the current time. chkInprocess, chkWindowShow and is_new are
            // left as they were.
            mt_timer.SetTime(DateTime.Now);
            optDaily.IsChecked = true;
            txtCommand.Text = string.Empty;
            txtApplicationPath.Text = string.Empty;
        }

        /// <summary>
        /// save and run the task
        /// </summary>
        private void btnTaskRun_Click(object sender, RoutedEventArgs e)
        {
            string error_ = string.Empty;
            try
            {
                // Saving and running are refused while the multi-task runner is active; the
                // exception turns into the message box below.
                if (MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");

                }
                // CheckNewTask has already shown its own message, so this returns silently.
                if (!CheckNewTask()) return;

                MT_TaskBatch_AcadApplic task_ = new MT_TaskBatch_AcadApplic();

                // An empty ID label marks a task that has never been saved. The new GUID is
                // written back to the label, so repeated saves from this control keep updating the
                // same ID.
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid guid = Guid.NewGuid();
                    tskID.Content = guid.ToString();
                }
                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.COMMAND = txtCommand.Text;
                task_.PATH_APPLICATION = txtApplicationPath.Text;
                task_.PATH_IN = txtPathIn.Text;
                task_.TASK_TYPE = cmbTaskType.GetSelectedItem();
                task_.DESCRIPTION = txtDescr.Text;
                task_.FILE_FILTER = txtFileFilter.Text;
                task_.MT_TASK_GROUP = MT_TASK_GROOP.ACAD_RUN_APPLIACTION;
                // A checked box stores WAITING and an unchecked one stores CANCEL, which is the
                // mapping InitTask reads back.
                if (chkInprocess.IsChecked == true)
                {
                    task_.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task_.TASK_STATE = MT_TASK_STATE.CANCEL;
                }

                if (optDaily.IsChecked == true)
                {
                    task_.DAILY = true;
                    task_.WEEKLY = false;
                }
                else
                {
                    task_.DAILY = false;
                    task_.WEEKLY = true;
                }
                // IsChecked is a nullable bool, so an indeterminate (null) state is stored as
                // false.
                task_.SHOW_CONSOLE = chkWindowShow.IsChecked == true ? true : false;
                task_.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml man_xml = new ManXml();
                // An edit is written as remove-then-add with the same task object. A remove error
                // is thrown before the add runs, so nothing new is written.
                man_xml.RemoveAcadAppTaskXML(task_, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                man_xml.AdAcadAppTaskXML(task_, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                // After the XML changes, the DataContext is replaced with a freshly built
                // MainWindowViewModel. Its construction error, passed by ref, is checked like the
                // others.
                DataContext = new MainWindowViewModel(ref error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }

                // The handler is attached on every Run click, and the event's current delegate is
                // handed to MakeTaskSingle together with this control's Dispatcher.
                TaskState += UcAcadApplicationRun_TaskState;
                MT_MULTI_TASKS.MakeTaskSingle(task_, Dispatcher, TaskState, 0, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }

            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, Init.LICENSE_TITLE);

            }
        }

        /// <summary>
        /// Receives task status callbacks from the runner; it takes no action.
        /// </summary>
        void UcAcadApplicationRun_TaskState(MT_TaskBatch task, int status)
        {
        }

        /// <summary>
        /// new task
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Does the same validation, field capture and XML replacement as Run, but then only
            // reports the result and does not start the task.
            string error_ = string.Empty;
            try
            {
                if (MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");

                }
                if (!CheckNewTask()) return;

                MT_TaskBatch_AcadApplic task_ = new MT_TaskBatch_AcadApplic();

                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid guid = Guid.NewGuid();
                    tskID.Content = guid.ToString();
                }
                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.COMMAND = txtCommand.Text;
                task_.PATH_APPLICATION = txtApplicationPath.Text;
                task_.PATH_IN = txtPathIn.Text;
                task_.TASK_TYPE = cmbTaskType.GetSelectedItem();
                task_.DESCRIPTION = txtDescr.Text;
                task_.FILE_FILTER = txtFileFilter.Text;
                task_.MT_TASK_GROUP = MT_TASK_GROOP.ACAD_RUN_APPLIACTION;
                if (chkInprocess.IsChecked == true)
                {
                    task_.TASK_STATE = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task_.TASK_STATE = MT_TASK_STATE.CANCEL;
                }

                if (optDaily.IsChecked == true)
                {
                    task_.DAILY = true;
                    task_.WEEKLY = false;
                }
                else
                {
                    task_.DAILY = false;
                    task_.WEEKLY = true;
                }
                task_.SHOW_CONSOLE = chkWindowShow.IsChecked == true ? true : false;
                task_.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml man_xml = new ManXml();
                man_xml.RemoveAcadAppTaskXML(task_, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                man_xml.AdAcadAppTaskXML(task_, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                DataContext = new MainWindowViewModel(ref error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                // The wording depends on which constructor built the control, not on whether this
                // particular save created the entry.
                if (is_new == false)
                {
                    System.Windows.MessageBox.Show("Task has been changed.", Init.LICENSE_TITLE);
                }
                else
                {
                    System.Windows.MessageBox.Show("New task has been added.", Init.LICENSE_TITLE);
                }


            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, Init.LICENSE_TITLE);

            }
        }
        /// <summary>
        /// Remove task
        /// </summary>
        private void btnTaskDelete_Click(object sender, RoutedEventArgs e)
        {
            string error_ = string.Empty;
            try
            {
                // The message says "save", but the same running check also blocks deletion.
                if (MT_MULTI_TASKS.is_running)
                {
                    throw new ArgumentException("Unable to save while process is running...");

                }
                // A blank control has no stored task to delete, so nothing happens and no message
                // is shown.
                if (is_new == true) return;

                // This object only carries the current field values to RemoveAcadAppTaskXML. Task
                // type, state and console flag are not filled in.
                MT_TaskBatch_AcadApplic task_ = new MT_TaskBatch_AcadApplic();


                task_.ID = tskID.Content.ToString();
                task_.NAME = txtNameTask.Text;
                task_.COMMAND = txtCommand.Text;
                task_.PATH_APPLICATION = txtApplicationPath.Text;
                task_.PATH_IN = txtPathIn.Text;
                task_.DESCRIPTION = txtDescr.Text;
                task_.FILE_FILTER = txtFileFilter.Text;
                task_.MT_TASK_GROUP = MT_TASK_GROOP.ACAD_RUN_APPLIACTION;

                if (optDaily.IsChecked == true)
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
                ManXml man_xml = new ManXml();
                man_xml.RemoveAcadAppTaskXML(task_, out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                DataContext = new MainWindowViewModel(ref error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }
                // The fields are cleared only after both the XML removal and the view-model
                // rebuild succeed.
                ClearNewTask();
                System.Windows.MessageBox.Show("Task has been deleted.", Init.LICENSE_TITLE);


            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, Init.LICENSE_TITLE);

            }

        }

        /// <summary>
        /// cancel
        /// </summary>
        private void btnTaskCancel_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the original sender and event args to whatever subscribed to clkCancel.
            if (clkCancel != null) clkCancel(sender, e);
        }
        /// <summary>
        /// Out path
        /// </summary>
        private void btnPathOut_Click(object sender, RoutedEventArgs e)
        {


            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            var result = folderBrowserDialog1.ShowDialog();
        }


        #endregion

    }
}
