/*
 * Main window of the batch tool. A left panel holds the task tree, and a right panel holds one
 * control at a time: the task grid, a task editor, Settings or About. The constructor fills the
 * form by building the view model, loading styles, reading the task XML and starting a one-second
 * timer that keeps the clock label showing whether MT_MULTI_TASKS is running. A tree entry, a grid
 * row edit or a name search opens the matching editor, and its Cancel brings the grid back. Run
 * hands the grid's tasks to MT_MULTI_TASKS.Main_Proccess with a callback that refreshes grid rows,
 * and Stop sets the static stop flag and empties the Temp folder.
 */
using MT_CONTROLS.Controls.UC;
using MT_CONTROLS.Initialization;
using MT_CONTROLS.Controls.ItemsController;
using H.NotifyIcon;
using System;
using System.Windows;
using System.Windows.Media;
using TASK_MANAGER;
using TASK_MANAGER.Main;
using Main = TASK_MANAGER.Main;
using System.Reflection;
using TASK_MANAGER.Business_Logic.Tasks;
using TASK_MANAGER.Business_Logic.XML;
using System.IO;
using System.Windows.Threading;
using TASK_MANAGER.Initialization;
using System.ComponentModel;

namespace MT_BATCH_SYSTEM
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Assigned, not added to, in Run_Click and passed to Main_Proccess as the per-task status
        /// callback.
        /// </summary>
        public event MTD_TASK_STATE TaskState;
        /// <summary>
        /// Raised once a second by the timer with the name "Timestamp"; FillForm subscribes the
        /// clock handler to it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// FillForm subscribes MainWindow_TaskChanged here, while MainWindow_TaskStateChanged calls
        /// that handler directly rather than raising this event.
        /// </summary>
        public event PropertyChangedEventHandler TaskChanged;

        #region "Ctor"

        public MainWindow()
        {
            InitializeComponent();
            // FillForm catches and shows its own errors, so the constructor returns even when
            // setup stops part way.
            FillForm();
        }
        #endregion
        #region "Private Methods"
        private void FillForm()
        {
            string _ERR_ = string.Empty;
            try
            {
                // When Util.IsProcessOpen reports true for the entry assembly's name, the
                // application is shut down and the rest of setup is skipped. App.notifyIcon is
                // cleared first, so OnExit then finds no icon to dispose.
                bool process = Util.IsProcessOpen(Assembly.GetEntryAssembly().GetName().Name);
                if (process)
                {
                    App.notifyIcon = null;
                    Application.Current.Shutdown();
                    GC.Collect();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    return;
                }
               

              
                // INITIALIZATION WINDOW
                System.Drawing.Rectangle size = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                // Places the window at the top-left corner of the primary screen's working area,
                // which leaves out any taskbar on that edge.
                this.Left = size.Left;
                this.Top = size.Top;
                this.Height = 700;
                this.Width = 1100;
                // Each call reports failure as text in _ERR_. The next line turns that text into
                // an exception, so the catch below shows it and setup ends there.
                this.DataContext = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                InitControls initWind = new InitControls();
                 ResourceDictionary res = initWind.InitWindowStyle(out _ERR_);
                 if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                // The returned dictionary replaces all of the window's resources. It must be
                // assigned before the next line, because the AcadBackground1 style is looked up
                // from it.
                this.Resources = res;
                this.Style = (Style)Resources["AcadBackground1"];



              ManXml tasksXml = new ManXml();
                // When the read fails, the window is asked to close before the exception is
                // thrown, so the user gets the message and no task list.
                tasksXml.ReadTasksXML(out _ERR_);
                if (!string.IsNullOrEmpty(_ERR_))
                {
                    this.Close();
                    throw new ArgumentException(_ERR_);


                }
                // The task tree goes in the left panel; ShowControl hooks its new-task clicks.
                ShowControl(new ucTasksTree(),"Tasks");
                _lbl = WriteMessage;
                PropertyChanged += MainWindow_PropertyChanged;
                TaskChanged += MainWindow_TaskChanged;
                // This DispatcherTimer constructor starts the timer at once. The PropertyChanged
                // subscription above must therefore come first, so the very first tick already
                // updates the clock label.
                timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, OnTimerTick, Application.Current.Dispatcher);

                // A zero Init.stam adds " - " and the trial title after the license title; any
                // other value shows the license title alone.
                if (Init.stam == 0)
                {
                    Title = Init.LICENSE_TITLE + " - " + Init.LICENSE_TITLE_TRIAL;
                }
                else {
                    Title = Init.LICENSE_TITLE;
                }

                // binding ComboBox
                txtSearchTask.AutoSuggestionList = ManXml.colTask;
                // The view model is built again here, and again on each return to the grid
                // (Cancel, the tree button, Stop), so the grid binds to a new instance each time.
                this.DataContext = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                // The task grid fills the right panel. Run_Click only acts while this control is
                // the one shown there.
                ShowGridControl(new ucAccessingTasks(),"Accessing tasks");

                //LOADED
                FillToolTips();
                
            }
            catch (Exception ex)
            {
               
                MessageBox.Show(ex.Message);
            }
            
        }

       

        /// <summary>
        /// Sets tooltips in code for the six toolbar controls.
        /// </summary>
        private void FillToolTips()
        {
            btnSearchTask.ToolTip = "Find the specific task from tasks section by name.";
            btnTreeAllTasks.ToolTip = "Contains the list of all accessing tasks.";
            btnSetting.ToolTip = "Specifies configuration settings using predefined attributes.";
            btnAbout.ToolTip = "About MTB TASK and license status."  ;
            Run.ToolTip = "Start batch processing.";
            Stop.ToolTip = "Stop batch processing.";
        }

        /// <summary>
        /// Replaces whatever the left panel holds with this one control. Width and Height set to
        /// NaN mean auto size, so with Stretch alignment the control takes the whole panel.
        /// </summary>
        private void ShowControl(System.Windows.Controls.Control control, string title)
        {
            //ADD EVENT
            if(control is ucTasksTree) {
                // Only the task tree has a clkNewTask event to hook; other controls are shown
                // without handlers.
                MT_CONTROLS.Controls.UC.ucTasksTree ucnew = control as MT_CONTROLS.Controls.UC.ucTasksTree;
                ucnew.clkNewTask += new RoutedEventHandler(Uc_clkNewTask);
            }

            control.VerticalAlignment = VerticalAlignment.Stretch;
            control.HorizontalAlignment = HorizontalAlignment.Stretch;
            control.Width = Double.NaN;
            control.Height = Double.NaN;
            this.gvContainer.Children.Clear();
            this.gvContainer.Children.Add(control);
            lblTitle.Content = title;
            
        }

        /// <summary>
        /// The sender's text picks the editor, compared after upper-casing, so "Plotting" and
        /// "PLOTTING" both open the plotting editor. Any other text, or a sender that is not a
        /// TextBlock (which gives an empty string), only clears the description.
        /// </summary>
        private void Uc_clkNewTask(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TextBlock tbx = sender as System.Windows.Controls.TextBlock;
            
            txtDescr.Text = "";
            string txt = string.Empty;
            if(tbx != null)
                txt = tbx.Text;
            switch (txt.ToUpper()){
                case"PLOTTING":
                    ShowTaskAcadPlotingControl(new ucAcadPlotting(), "New plotting task",MT_TASK_GROOP.PLOT);
                    txtDescr.Text = "AutoCAD Plot and Publish section. Specifies whether and how drawings " +
                        "are published automatically to DWF, PDF, PLT, JPG, PNG files." +
                        "You can also control options for automatic publishing. ";
                    break;
                case "RUN APPLICATIONS":
                    ShowTaskAcadPlotingControl(new ucRunApplication(), "New application task", MT_TASK_GROOP.ACAD_RUN_APPLIACTION);
                    txtDescr.Text = "AutoCAD Loads and Execute the specified command or function, defines which type applications" +
                        " such as AutoLISP, Visual Lisp, DOT.NET,ARX... ";
                    break;
                case "RUN SCRIPTS":
                    ShowTaskAcadPlotingControl(new ucAcadScript(), "New script task", MT_TASK_GROOP.ACAD_RUN_SCRIPT);
                    txtDescr.Text = "AutoCAD script." +
                        "You can invoke a script(SCR) and run a script in process. Each line of a script contains a some commands or custom functions.";
                    break;
                case "COPY FILES":
                    ShowTaskAcadPlotingControl(new ucFilesCopy(), "New copy files task", MT_TASK_GROOP.FILE_SYSTEM);
                    txtDescr.Text = "Copies one or more files from one location to another.";
                    break;



            }


        }

        /// <summary>
        /// Replaces whatever the right panel holds with this control. Only the task grid gets an
        /// edit handler; About and Settings are shown as they are.
        /// </summary>
        void ShowGridControl(System.Windows.Controls.Control control, string title)
        {
            MT_CONTROLS.Controls.UC.ucAccessingTasks ucnew = control as MT_CONTROLS.Controls.UC.ucAccessingTasks ;
            if (ucnew != null)
            ucnew.clkTaskEdit += new RoutedEventHandler(Uc_clkTaskEdit);
            control.VerticalAlignment = VerticalAlignment.Stretch;
            control.HorizontalAlignment = HorizontalAlignment.Stretch;
            control.Width = Double.NaN;
            control.Height = Double.NaN;
            this.gvContainerGrid.Children.Clear();
            this.gvContainerGrid.Children.Add(control);
            lblTitleGrid.Content = title;

        }
        /// <summary>
        /// Puts an editor in the right panel and hands its Cancel on, which brings the task grid
        /// back.
        /// </summary>
        void ShowTaskAcadPlotingControl(System.Windows.Controls.Control control, string title, MT_TASK_GROOP tsk)
        {
            // The enum value decides which type the control is cast to. If the value does not
            // match the control's type, the cast gives null and Cancel stays unhooked, so every
            // caller passes the value that goes with its control.
            switch (tsk)
            {
                case MT_TASK_GROOP.PLOT:
                    MT_CONTROLS.Controls.UC.ucAcadPlotting ucPlt = control as MT_CONTROLS.Controls.UC.ucAcadPlotting;
                    if (ucPlt != null)
                        ucPlt.clkCancel += new RoutedEventHandler(Uc__clkCancel);
                    break;
                case MT_TASK_GROOP.ACAD_RUN_APPLIACTION:
                    MT_CONTROLS.Controls.UC.ucRunApplication  ucRunAppl = control as MT_CONTROLS.Controls.UC.ucRunApplication;
                    if (ucRunAppl != null)
                        ucRunAppl.clkCancel += new RoutedEventHandler(Uc__clkCancel);
                    break;
                case MT_TASK_GROOP.ACAD_RUN_SCRIPT:
                    MT_CONTROLS.Controls.UC.ucAcadScript ucScript = control as MT_CONTROLS.Controls.UC.ucAcadScript;
                    if (ucScript != null)
                        ucScript.clkCancel += new RoutedEventHandler(Uc__clkCancel);
                    break;
                case MT_TASK_GROOP.FILE_SYSTEM:
                    MT_CONTROLS.Controls.UC.ucFilesCopy ucCopy = control as MT_CONTROLS.Controls.UC.ucFilesCopy;
                    if (ucCopy != null)
                        ucCopy.clkCancel += new RoutedEventHandler(Uc__clkCancel);
                    break;

            }

            control.VerticalAlignment = VerticalAlignment.Stretch;
            control.HorizontalAlignment = HorizontalAlignment.Stretch;
            control.Width = Double.NaN;
            control.Height = Double.NaN;
            this.gvContainerGrid.Children.Clear();
            this.gvContainerGrid.Children.Add(control);
            lblTitleGrid.Content = title;

        }

        /// <summary>
        /// Builds a fresh view model and a new task grid. Whatever editor held the right panel is
        /// replaced, and the description is cleared.
        /// </summary>
        private void Uc__clkCancel(object sender, RoutedEventArgs e)
        {
            string _ERR_ = string.Empty;
            txtDescr.Text = ""; 
            
            try { 
            this.DataContext = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                ShowGridControl(new ucAccessingTasks(), "Accessing tasks");  
            }
            catch (Exception ex)
            {
                MessageBox.Show( ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// The grid raises this with the row as sender. The task's MT_TASK_GROUP picks the editor,
        /// and the row item is cast to the matching subtype. An item that is not that subtype
        /// reaches the editor constructor as null.
        /// </summary>
        private void Uc_clkTaskEdit(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.DataGridRow dgr = sender as System.Windows.Controls.DataGridRow;
            //select new Task  then Double Doubleckick on current task
            object  obj = dgr.Item;
            MT_TaskBatch CurrentTask = obj as MT_TaskBatch;
            // Row items that are not an MT_TaskBatch are ignored.
            if (CurrentTask == null) return;
            switch (CurrentTask.MT_TASK_GROUP)
            {
                case MT_TASK_GROOP.PLOT:
                    MT_TaskBatch_ACAD  currTaskAcad = obj as MT_TaskBatch_ACAD;
                  
                    ShowTaskAcadPlotingControl(new ucAcadPlotting(currTaskAcad), "Edit plotting task", MT_TASK_GROOP.PLOT);
                    txtDescr.Text = "AutoCAD Plot and Publish section. Specifies whether and how drawings " +
                        "are published automatically to DWF, PDF, PLT, JPG, PNG files." +
                        "You can also control options for automatic publishing. ";
                    break;
                case MT_TASK_GROOP.ACAD_RUN_APPLIACTION:
                    MT_TaskBatch_AcadApplic currTaskAcadApp = obj as MT_TaskBatch_AcadApplic;
                    ShowTaskAcadPlotingControl(new ucRunApplication(currTaskAcadApp), "Edit acad application task", MT_TASK_GROOP.ACAD_RUN_APPLIACTION);
                    txtDescr.Text = "AutoCAD Loads and Execute the specified command or function, defines which type applications" +
                       " such as AutoLISP, Visual Lisp, DOT.NET,ARX... ";
                    break;
                case MT_TASK_GROOP.ACAD_RUN_SCRIPT:
                    MT_TaskBatch_AcadScript currTaskAcadScr = obj as MT_TaskBatch_AcadScript;
                    ShowTaskAcadPlotingControl(new ucAcadScript(currTaskAcadScr), "Edit acad script task", MT_TASK_GROOP.ACAD_RUN_SCRIPT);
                    txtDescr.Text = "AutoCAD script." +
                        "You can invoke a script(SCR) and run a script in process. Each line of a script contains a some commands or custom functions.";
                    break;
                case MT_TASK_GROOP.FILE_SYSTEM:
                    MT_TaskBatch_CopyFiles currTaskCopyFils = obj as MT_TaskBatch_CopyFiles;
                    ShowTaskAcadPlotingControl(new ucFilesCopy(currTaskCopyFils), "Edit copy files task", MT_TASK_GROOP.FILE_SYSTEM);
                    txtDescr.Text = "Copies one or more files from one location to another.";
                    break;



            }

        }
        #endregion
        #region "Event Handlers"
        private void WriteMessage(string message)
        {
            string _ERR_ = string.Empty;
            try {
                this.Dispatcher.Invoke((System.Action)(() =>
                {
                }));
            }
            catch (Exception ex) {
                
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);            
            }
           

        }
        /// <summary>
        /// Rebuilds the clock label from the static flags on MT_MULTI_TASKS. When is_running is
        /// false, the text ends in " -stopped." in black; when it is true, it ends in " -running."
        /// in red. While is_stop is set, " -  please wait....." is added after either one.
        /// </summary>
        private void MainWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool running = true;
            string stopped = " -stopped.";
            bool time = Main.MT_MULTI_TASKS.is_running ;
            
            if (!time)
            {
                stopped = " -stopped.";
            Time.Foreground = new SolidColorBrush(Colors.Black);
            }
            else
            {
                if (time == running) {
                stopped = " -running.";
                Time.Foreground = new SolidColorBrush(Colors.Red);
            }
               
               
            }

            // For example, at 14:05:03 in a 24-hour culture while running, the label reads
            // "14:05:03   -running.": the two joining spaces plus the space that leads the suffix.
            Time.Text = DateTime.Now.ToLongTimeString() + "  " + stopped;
            if (Main.MT_MULTI_TASKS.is_stop)
            {
                Time.Text = Time.Text + " -  please wait.....";
            }
            
        }

        private void OnTimerTick(object sender, EventArgs e)
        {

            // The tick is queued on the application dispatcher, so PropertyChanged and the label
            // update run on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.MainWindow_PropertyChanged("Timestamp")));
            
        }
        /// <summary>
        /// Copying the handler to a local first means an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void MainWindow_PropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #region "Task Status Changed"
        /// <summary>
        /// Status callback given to Main_Proccess. It acts only while the right panel shows the
        /// task grid; with an editor, About or Settings shown, the update is dropped. Every grid
        /// row whose ID matches the reported task has its four status properties written back, and
        /// then the grid's items are refreshed.
        /// </summary>
        protected virtual void MainWindow_TaskStateChanged(MT_TaskBatch task_, int status)
        {
            ucAccessingTasks u = gvContainerGrid.Children[0] as ucAccessingTasks;
            if (u != null)
            {
                foreach (object ct in u.TasksGrid.Items)
                {
                    MT_TaskBatch task__ = ct as MT_TaskBatch;
                    if (task__ == null) continue;
                    if (task_.ID == task__.ID)
                    {
                        MainWindow_TaskChanged(task__, new PropertyChangedEventArgs("TASK_STATE"));
                        MainWindow_TaskChanged(task__, new PropertyChangedEventArgs("COUNT_CORRECT"));
                        MainWindow_TaskChanged(task__, new PropertyChangedEventArgs("COUNT_ERRORS"));
                        MainWindow_TaskChanged(task__, new PropertyChangedEventArgs("ERRORS"));
                 }

                }
                // Refresh rebuilds the grid's view of its items after the writes above, so every
                // row is drawn again with current values.
                u.TasksGrid.Items.Refresh();
            }
           
        }
        /// <summary>
        /// Looks up the named property by reflection and sets it to the value it already holds,
        /// which runs the property's setter without changing the data. A name the task type lacks
        /// makes GetProperty return null and is skipped. Names other than the four listed do
        /// nothing.
        /// </summary>
        private void MainWindow_TaskChanged(object sender, PropertyChangedEventArgs e)
        {
            MT_TaskBatch task = sender as MT_TaskBatch;
            PropertyInfo onproperty = task.GetType().GetProperty(e.PropertyName);
            if (onproperty != null)
            {
                if (e.PropertyName == "TASK_STATE")
                {
                    onproperty.SetValue(task, task.TASK_STATE, null);
                }
                if (e.PropertyName == "COUNT_CORRECT")
                {
                    onproperty.SetValue(task, task.COUNT_CORRECT, null);
                }
                if (e.PropertyName == "COUNT_ERRORS")
                {
                    onproperty.SetValue(task, task.COUNT_ERRORS, null);
                }
                if (e.PropertyName == "ERRORS")
                {
                    onproperty.SetValue(task, task.ERRORS, null);
                }
            }
        }
        #endregion
        /// <summary>
        /// Acts only while the right panel shows the task grid; otherwise the click does nothing.
        /// Inside the declaring class the event is assigned rather than added to, so pressing Run
        /// again replaces the callback instead of stacking a second one.
        /// </summary>
        private void Run_Click(object sender, RoutedEventArgs e)
        {
            #region"RUN_"
            string _ERR_ = string.Empty;
            try {
                ucAccessingTasks u = gvContainerGrid.Children[0] as ucAccessingTasks;
                if(u != null){
                    MT_ListTyped<MT_TaskBatch> TaskCol = u.TaskCollection;
                TaskState = MainWindow_TaskStateChanged;
                    // The window's Dispatcher is passed along with the callback. A non-empty _ERR_
                    // from starting the run ends in the message box below.
                    MT_MULTI_TASKS.Main_Proccess(TaskCol, this.Dispatcher, TaskState, out _ERR_);
                    if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                   
                    }
            }
            catch(Exception ex){
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
            #endregion

        }

        /// <summary>
        /// Does nothing unless is_running is set. Setting is_stop also makes the clock label add
        /// "please wait". The view model and the task XML are then reloaded, and a failed read
        /// closes the window before throwing, as in FillForm.
        /// </summary>
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            string _ERR_ = string.Empty;
            try {
                if (!Main.MT_MULTI_TASKS.is_running) return;
                Main.MT_MULTI_TASKS.is_stop = true;
                this.DataContext = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                ManXml tasksXml = new ManXml();
                tasksXml.ReadTasksXML(out _ERR_);
              
                if (!string.IsNullOrEmpty(_ERR_))
                {
                    this.Close();
                    throw new ArgumentException(_ERR_);
                }

                //CLEAR DIR TEMP
                string tempPath = Path.Combine(Util.CurrentDir(),"Temp");
                // Removes only files directly inside Temp under Util.CurrentDir(), not subfolders,
                // and skips any file Util.IsFileLocked reports as locked. If the Temp folder is
                // missing, GetFiles throws, and the message box below shows the error.
                DirectoryInfo Dir = new DirectoryInfo(tempPath);
                FileInfo[] rmDir = Dir.GetFiles();
                foreach(FileInfo fi in rmDir){
                    bool isL = Util.IsFileLocked(fi);
                    if(isL) continue;
                    fi.Delete();
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }


        #endregion

        /// <summary>
        /// Takes the same path as Cancel: a fresh view model and a new task grid in the right
        /// panel, with the description cleared.
        /// </summary>
        private void btnTreeAllTasks_Click(object sender, RoutedEventArgs e)
        {
            string _ERR_ = string.Empty;
            try {
                txtDescr.Text = "";
                this.DataContext = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                ShowGridControl(new ucAccessingTasks(),"Accessing tasks");
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Closing is cancelled and the window is only hidden. The window object lives on and can
        /// be shown again, for instance by the tray icon's show command.
        /// </summary>
        private void ThisControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Hands the link target to Process.Start and marks the event handled, so the hyperlink
        /// does no navigation of its own.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            txtDescr.Text = "";
            ShowGridControl(new ucAbout(), "About");
        }

        /// <summary>
        /// Any exception from building the settings control is shown with the license title instead
        /// of escaping the click.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            string _ERR_ = string.Empty;
            txtDescr.Text = "";
            try
            {
                ShowGridControl(new ucSettings(), "Settings");
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>
        /// Finds a task by the search box text through a fresh view model that is never set as
        /// DataContext, then opens the same editor a grid row edit would open. Empty text, no match
        /// or an unlisted group returns without changing either panel.
        /// </summary>
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            string _ERR_ = string.Empty;
            try {
                MT_TaskBatch currTask = null;
                if (string.IsNullOrEmpty(txtSearchTask.Text)) return;
                MainWindowViewModel mwvm = new MainWindowViewModel(ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                currTask = mwvm.FindTask(txtSearchTask.Text, ref _ERR_);
                if (!string.IsNullOrEmpty(_ERR_)) throw new ArgumentException(_ERR_);
                if (currTask == null) return;
                  switch (currTask.MT_TASK_GROUP)
                {

                    case MT_TASK_GROOP.PLOT:
                        MT_TaskBatch_ACAD currTaskAcad = currTask as MT_TaskBatch_ACAD;
                        ShowTaskAcadPlotingControl(new ucAcadPlotting(currTaskAcad), "Edit plotting task", MT_TASK_GROOP.PLOT);
                        txtDescr.Text = "AutoCAD Plot and Publish section. Specifies whether and how drawings " +
                            "are published automatically to DWF, PDF, PLT, JPG, PNG files." +
                            "You can also control options for automatic publishing. ";
                        break;
                    case MT_TASK_GROOP.ACAD_RUN_APPLIACTION:
                        MT_TaskBatch_AcadApplic currTaskAcadApp = currTask as MT_TaskBatch_AcadApplic;
                        ShowTaskAcadPlotingControl(new ucRunApplication(currTaskAcadApp), "Edit acad application task", MT_TASK_GROOP.ACAD_RUN_APPLIACTION);
                        txtDescr.Text = "AutoCAD Loads and Execute the specified command or function, defines which type applications" +
                           " such as AutoLISP, Visual Lisp, DOT.NET,ARX... ";
                        break;
                    case MT_TASK_GROOP.ACAD_RUN_SCRIPT:
                        MT_TaskBatch_AcadScript currTaskAcadScr = currTask as MT_TaskBatch_AcadScript;
                        ShowTaskAcadPlotingControl(new ucAcadScript(currTaskAcadScr), "Edit acad script task", MT_TASK_GROOP.ACAD_RUN_SCRIPT);
                        txtDescr.Text = "AutoCAD script." +
                            "You can invoke a script(SCR) and run a script in process. Each line of a script contains a some commands or custom functions.";
                        break;
                    case MT_TASK_GROOP.FILE_SYSTEM:
                        MT_TaskBatch_CopyFiles currTaskCopyFils = currTask as MT_TaskBatch_CopyFiles;
                        ShowTaskAcadPlotingControl(new ucFilesCopy(currTaskCopyFils), "Edit copy files task", MT_TASK_GROOP.FILE_SYSTEM);
                        txtDescr.Text = "Copies one or more files from one location to another.";
                        break;
                    default: return;
                        
                      


                }




            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }



        #region "Helpers"
        /// <summary>
        /// Signature for _lbl, which FillForm points at WriteMessage.
        /// </summary>
        private delegate void LabelHandler(string message);
        LabelHandler _lbl;
        /// <summary>
        /// Holds the one-second clock timer created in FillForm.
        /// </summary>
        DispatcherTimer timer;

        #endregion

    }
}
