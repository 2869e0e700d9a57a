/*
 * A user control that shows task sectors in a tree view. The constructor applies styles from a
 * shared resource set and shows any loading error in a message box instead of throwing. The tree's
 * items are bound only when the control is loaded. A left mouse press on a task group is passed to
 * subscribers through clkNewTask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TASK_MANAGER.Business_Logic.Tasks;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucTasksTree.xaml
    /// </summary>
    public partial class ucTasksTree : UserControl
    {
        public ucTasksTree()
        {
            InitializeComponent();
            FillControl();
        }

        private void FillControl()
        {
            try
            {
                string error;


                // InitWindowStyle reports failure through the error string. Turning that string
                // into an exception sends it to the catch below, which skips every style
                // assignment.
                var _app_resources = new Initialization.InitControls().InitWindowStyle(out error);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentException(error);
                }

                // Для видимости ссылок ресурсов наружу
                base.Resources = _app_resources;

                this.Style =(Style)_app_resources["AcadBackgroundUC"];

                tvMain.Style = (Style)_app_resources["AcadBackgroundTree"];


              
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each Loaded, so every time the control is loaded again the tree is given
            // whatever MainTaskSector.GetAll returns at that moment.
            BindTree();
            
        }
        /// <summary>
        /// Событие на создание задания в дереве
        /// </summary>
        public event RoutedEventHandler  clkNewTask;

        private void treeTaskGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Forwards the original sender and mouse arguments unchanged, so subscribers can tell
            // which tree element was pressed.
            if (this.clkNewTask != null)
                this.clkNewTask(sender, e);
        }

        private void treeTaskGroup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }


        #region Methods


        private void BindTree()
        {
            this.tvMain.ItemsSource = MainTaskSector.GetAll();

        }


        #endregion


    }
}
