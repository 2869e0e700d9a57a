/*
 * Edits, validates, saves, deletes and runs one AutoCAD script batch task, taking all task data
 * from the form fields. An existing task is copied into the fields once, by InitTask in the
 * constructor. Save, Run and Delete each build a new MT_TaskBatch_AcadScript from the current
 * fields rather than changing the loaded object. Save and Run first pass CheckNewTask, then
 * replace the stored XML record by removing and re-adding it, and reload the view model into
 * DataContext. Run then hands the task to MT_MULTI_TASKS to execute at once, and every failure
 * ends in one message box.
 */
using MT_CONTROLS.Buttons;
using MT_CONTROLS.Controls.ComboBoxes;
using MT_CONTROLS.TimerPicker;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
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
    /// Interaction logic for ucAcadScript.xaml
    /// </summary>
    public partial class ucAcadScript : UserControl
    {

        /// <summary>
        /// Recreated on every folder browse; only the last instance is kept.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

        /// <summary>
        /// Task given to the second constructor; only InitTask reads it, to fill the fields, and it
        /// is never written back.
        /// </summary>
        MT_TaskBatch_AcadScript     curScriptTask_;
        /// <summary>
        /// Passed as the state callback to MT_MULTI_TASKS.MakeTaskSingle when a task is run from
        /// this control.
        /// </summary>
        public event MTD_TASK_STATE TaskState;
        /// <summary>
        /// Raised by the cancel button so the host can react; the control itself does nothing else
        /// on cancel.
        /// </summary>
        public event RoutedEventHandler clkCancel;
       
        /// <summary>
        /// Set only in the constructors, so for the control's whole lifetime it decides whether
        /// Delete acts and which confirmation Save shows.
        /// </summary>
        bool is_new;
        /// <summary>
        /// Blank form for a new task; tskID stays empty, so the first save generates a GUID.
        /// </summary>
        public ucAcadScript()
        {
            InitializeComponent();
            is_new = true;
            txtNameTask.AutoSuggestionList = ManXml.colTask;
            FillToolTips();
        }
        /// <summary>
        /// is_new stays true while InitTask fills the fields and is cleared afterwards, so from
        /// then on the control treats the task as already stored.
        /// </summary>
        public ucAcadScript(MT_TaskBatch_AcadScript scrTask_)
        {
            InitializeComponent();
            is_new = true;
            this.txtNameTask.AutoSuggestionList = ManXml.colTask;
            this.curScriptTask_ = scrTask_;
            InitTask();
            is_new = false;
            this.txtNameTask.AutoSuggestionList = ManXml.colTask; 
            FillToolTips();
        }

        void FillToolTips()
        {
            btnTaskSave.ToolTip         = "Save the current task.";
            btnTaskTest.ToolTip         = "Run the current task.";
            btnPathIn.ToolTip           = "Browse the folder containing the drawing files.";
            txtNameTask.ToolTip         = "Display the name of the task";
            txtPathIn.ToolTip           = "The folder containing drawing files.";
            TimeRun.ToolTip             = "Timer schedule recurring tasks for execution.";
            optDaily.ToolTip            = "Daily";
            optWeekly.ToolTip           = "Weekly";
            chkInprocess.ToolTip        = "Enable in batch processing";
            btnTaskDelete.ToolTip       = "Delete the current task.";
            chkWindowShow.ToolTip       = "Take a look at the AutoCAD Core Console.";
            btnBrowseFile.ToolTip       = "Specifies drawing files for filter.";
            txtFileFilter.ToolTip       = "Using filters.";
            btnScriptTask.ToolTip       = "Select AutoCAD script(scr).";
        }
        /// <summary>
        /// Shows all the data 
        /// </summary>
        private void InitTask()
        {
            // With a null task the fields keep their XAML defaults, but the constructor still sets
            // is_new to false.
            if (curScriptTask_ == null)
                return;
            txtNameTask.Text            = curScriptTask_.NAME;
            tskID.Content               = curScriptTask_.ID;
            txtScriptPath.Text          = curScriptTask_.SCRIPT_PATH;
            txtDescr.Text               = curScriptTask_.DESCRIPTION;
            txtFileFilter.Text          = curScriptTask_.FILE_FILTER;
            txtPathIn.Text              = curScriptTask_.PATH_IN;
            mt_timer.SetTime(curScriptTask_.NEXT_TIME_ACTION);
            chkWindowShow.IsChecked     = curScriptTask_.SHOW_CONSOLE;
            // Only DAILY is read here; Save always writes WEEKLY as its opposite, so the two flags
            // stay exclusive.
            if (curScriptTask_.DAILY)
            {
                optDaily.IsChecked          = true;
            }
            else {
                optDaily.IsChecked = false ;
            }
            // Any state except CANCEL shows as enabled. Saving then writes WAITING back, so any
            // other state is replaced by waiting.
            if (curScriptTask_.TASK_STATE != MT_TASK_STATE.CANCEL)
            {
                chkInprocess.IsChecked = true;
            }
            else
            {
                chkInprocess.IsChecked = false ;
            }
        }
        private void cmbTaskType_cmbSelectionChanged(object sender, EventArgs e)
        {

        }
       
        /// <summary>
        /// If the picker is cancelled, the existing input folder text is left unchanged.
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
        /// Accepts only .scr files and stores the full path, which CheckNewTask later requires to
        /// exist.
        /// </summary>
        private void btnApplic_path(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog op = new Microsoft.Win32.OpenFileDialog();
            op.DefaultExt = ".scr";
            op.Filter = "Autocad script (*.scr)|*.scr";
            bool? result = op.ShowDialog();
            if (result == true)
            {
                string filename = op.FileName;
                txtScriptPath.Text = filename;
            }
        }
        /// <summary>
        /// Joins the chosen drawings' base names with commas, so C:\d\A.dwg and C:\d\B.dwg give
        /// "A,B". Folders and extensions are dropped, and cancelling leaves the filter text
        /// untouched.
        /// </summary>
        private void btnBrowseFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog op = new Microsoft.Win32.OpenFileDialog();

            op.DefaultExt = ".dwg";
            op.Filter = "Drawings (*.dwg)|*.dwg";
            op.Multiselect = true;
            bool? result = op.ShowDialog();


            if (result == true)
            {
                string filename = string.Empty;
                if (op.FileNames.Length > 0)
                {
                    for (int i = 0; i < op.FileNames.Length; i++)
                    {
                        filename = filename + System.IO.Path.GetFileNameWithoutExtension(op.FileNames[i]) + ",";
                    }
                    // Removes the separator added after the last name.
                    filename = filename.TrimEnd(',');
                    txtFileFilter.Text = filename;
                }
                txtFileFilter.Text = filename;
            }
        }
        /// <summary>
        /// Checks in a fixed order: the name is not empty, the script file exists, the input folder
        /// exists. The first failure focuses its field and throws an ArgumentException, which is
        /// caught here to show its message, so the method returns false instead of throwing.
        /// </summary>
        bool CheckNewTask()
        {
            bool r = false;
            string st = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(txtNameTask.Text))
                {
                    txtNameTask.Focus();
                    throw new ArgumentException("Add task name please...");
                }
                if (!File.Exists(txtScriptPath.Text))
                {
                    txtScriptPath.Focus();
                    throw new ArgumentException(txtScriptPath.Text + " is not a valid application....");
                }
                if (!Directory.Exists(txtPathIn.Text))
                {
                    txtPathIn.Focus();
                    throw new ArgumentException(txtPathIn.Text + " is not a valid directory....");
                }
               
                r = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
            return r;
        }
        /// <summary>
        /// Resets the form after a delete. Emptying tskID makes the next save generate a new GUID
        /// instead of reusing the deleted ID; the in-process and console checkboxes keep their
        /// values.
        /// </summary>
        void ClearNewTask()
        {
            tskID.Content = string.Empty;
            txtNameTask.Text            = string.Empty;
            txtPathIn.Text              = string.Empty;
            txtDescr.Text               = string.Empty;
            txtFileFilter.Text          = string.Empty;
            // The schedule restarts at the current time.
            mt_timer.SetTime(System.DateTime.Now);
            optDaily.IsChecked          = true;
            txtScriptPath.Text          = string.Empty;
        }
       
        /// <summary>
        /// Saves exactly as btnSave_Click does, then starts the saved task at once on this
        /// control's dispatcher. Each helper reports failure by a non-empty mess, which is turned
        /// into an exception so every error reaches the single message box below.
        /// </summary>
        private void btnTaskRun_Click(object sender, RoutedEventArgs e)
        {
            string mess = string.Empty;
            try
            {
                // Save, Run and Delete all stop here while MT_MULTI_TASKS reports that a process
                // is running.
                if (MT_MULTI_TASKS.is_running)
                    throw new ArgumentException("Unable to save while process is running...");
                if (!CheckNewTask()) return;
                MT_TaskBatch_AcadScript task = new MT_TaskBatch_AcadScript();
                // An empty ID means the task was never saved; the new GUID is written back to
                // tskID so later saves from this form reuse it.
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid newGuid = Guid.NewGuid();
                    tskID.Content = newGuid.ToString();
                }
                task.TASK_TYPE      = MT_TASK.SCR;
                task.ID             = tskID.Content.ToString();
                task.NAME           = txtNameTask.Text;
                task.SCRIPT_PATH    = txtScriptPath.Text;
                task.PATH_IN        = txtPathIn.Text;
                task.DESCRIPTION    = txtDescr.Text;
                task.FILE_FILTER    = txtFileFilter.Text;
                task.MT_TASK_GROUP  = MT_TASK_GROOP.ACAD_RUN_SCRIPT;
                // An unchecked in-process box stores CANCEL, which InitTask reads back as
                // unchecked.
                if (chkInprocess.IsChecked == true)
                {
                    task.TASK_STATE     = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task.TASK_STATE     = MT_TASK_STATE.CANCEL;
                }
                if (optDaily.IsChecked == true)
                {
                    task.DAILY              = true;
                    task.WEEKLY             = false;
                }
                else 
                {
                    task.DAILY              = false;
                    task.WEEKLY             = true;
                }
                // IsChecked is a nullable bool; comparing it with true maps null to false.
                task.SHOW_CONSOLE= chkWindowShow.IsChecked == true ? true : false;
                task.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml mxml = new ManXml();
                //remove if exist same
                mxml.RemoveAcadScriptTaskXML(task, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                //new
                mxml.AdAcadScriptTaskXML(task, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                //get all list from xml
                DataContext = new MainWindowViewModel(ref mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                TaskState += UcAcadApplicationRun_TaskState;
                // Inside the class TaskState is the delegate field, so the callback passed here is
                // whatever handlers are attached at this moment.
                MT_MULTI_TASKS.MakeTaskSingle(task, this.Dispatcher,TaskState, 0, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Receives state reports for tasks started by Run; its body is empty, so the reports have
        /// no visible effect here.
        /// </summary>
        void UcAcadApplicationRun_TaskState(MT_TaskBatch task, int status)
        {
            
        }

        /// <summary>
        /// Builds the task from the fields and replaces its stored record. The ID comes from tskID,
        /// so editing a loaded task keeps its ID, while a form with no ID gets a new GUID.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string mess = string.Empty;
            try
            {
                if (MT_MULTI_TASKS.is_running)
                    throw new ArgumentException("Unable to save while process is running...");
                if (!CheckNewTask()) return;
                MT_TaskBatch_AcadScript task = new MT_TaskBatch_AcadScript();
                if (string.IsNullOrEmpty(tskID.Content.ToString()))
                {
                    Guid newGuid = Guid.NewGuid();
                    tskID.Content = newGuid.ToString();
                }
                task.TASK_TYPE      = MT_TASK.SCR;
                task.ID             = tskID.Content.ToString();
                task.NAME           = txtNameTask.Text;
                task.SCRIPT_PATH    = txtScriptPath.Text;
                task.PATH_IN        = txtPathIn.Text;
                task.DESCRIPTION    = txtDescr.Text;
                task.FILE_FILTER    = txtFileFilter.Text;
                task.MT_TASK_GROUP  = MT_TASK_GROOP.ACAD_RUN_SCRIPT;
                if (chkInprocess.IsChecked == true)
                {
                    task.TASK_STATE         = MT_TASK_STATE.WAITING;
                }
                else
                {
                    task.TASK_STATE         = MT_TASK_STATE.CANCEL;
                }
                if (optDaily.IsChecked == true)
                {
                    task.DAILY              = true;
                    task.WEEKLY             = false;
                }
                else
                {
                    task.DAILY              = false;
                    task.WEEKLY             = true;
                }
                task.SHOW_CONSOLE           = chkWindowShow.IsChecked == true ? true : false;
                task.NEXT_TIME_ACTION       = mt_timer.GetTime();
                ManXml mxml                 = new ManXml();
                //remove if exist same
                mxml.RemoveAcadScriptTaskXML(task, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                //new
                mxml.AdAcadScriptTaskXML(task, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                //get all list from xml
                DataContext = new MainWindowViewModel(ref mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                // is_new reflects how the control was constructed, not whether this save created
                // the record, so a form opened blank reports "added" on every save.
                if (is_new == false)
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
        /// Removes the stored record of the task shown. A control built without a task returns
        /// before deleting, since is_new never clears for it. The task object is rebuilt from the
        /// fields and passed only to the removal call.
        /// </summary>
        private void btnTaskDelete_Click(object sender, RoutedEventArgs e)
        {
            string mess = string.Empty;
            try
            {
                if (MT_MULTI_TASKS.is_running)
                    throw new ArgumentException("Unable to save while process is running...");
                if (is_new == true) return;
                MT_TaskBatch_AcadScript task    = new MT_TaskBatch_AcadScript();
                task.ID = tskID.Content.ToString();
                task.NAME                       = txtNameTask.Text;
                task.SCRIPT_PATH                = txtScriptPath.Text;
                task.PATH_IN                    = txtPathIn.Text;
                task.TASK_TYPE                  = MT_TASK.SCR;
                task.DESCRIPTION                = txtDescr.Text;
                task.FILE_FILTER                = txtFileFilter.Text;
                task.MT_TASK_GROUP              = MT_TASK_GROOP.ACAD_RUN_SCRIPT;
                if (optDaily.IsChecked == true)
                {
                    task.DAILY = true;
                    task.WEEKLY = false;
                }
                else
                {
                    task.DAILY = false;
                    task.WEEKLY = true;
                }
                task.NEXT_TIME_ACTION = mt_timer.GetTime();
                ManXml mxml         = new ManXml();
                //remove task from configuration file
                mxml.RemoveAcadScriptTaskXML(task, out mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                //get all list from xml
                DataContext = new MainWindowViewModel(ref mess);
                if (!string.IsNullOrEmpty(mess)) throw new ArgumentException(mess);
                // The form is cleared only after removal and reload succeed; on any error the
                // fields are kept.
                ClearNewTask();
                MessageBox.Show("Task has been deleted.", Init.LICENSE_TITLE);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }
        /// <summary>
        /// Forwards the original sender and args; with no subscriber nothing happens.
        /// </summary>
        private void btnTaskCancel_Click(object sender, RoutedEventArgs e)
        {
            if (clkCancel != null)
                clkCancel(sender, e);
        }
        private void btnPathOut_Click(object sender, RoutedEventArgs e)
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
        }
    }
}
