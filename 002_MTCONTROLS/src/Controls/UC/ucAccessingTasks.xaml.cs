/*
 * Hosts the task grid and exposes it to the containing window, together with a typed view of its
 * bound task list. Double-clicking a row is forwarded through clkTaskEdit so the host can react.
 */
using MT_CONTROLS.Controls.ItemsController;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.Tasks;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucAccessingTasks.xaml
    /// </summary>
    public partial class ucAccessingTasks : UserControl
    {
        /// <summary>
        /// Raised with the double-clicked DataGridRow as sender.
        /// </summary>
        public event RoutedEventHandler clkTaskEdit;
        /// <summary>
        /// The getter needs the grid's DataContext to be a MainWindowViewModel whose Tasks source
        /// is an MT_ListTyped&lt;MT_TaskBatch&gt;. Otherwise the result is null.
        /// </summary>
        public MT_ListTyped<MT_TaskBatch> TaskCollection
        {
            get
            {
                MT_ListTyped<MT_TaskBatch> tasks = null;
                object value = this.selectedCellsGrid.DataContext;
                MainWindowViewModel vm = (value as MainWindowViewModel);
                if (vm != null)
                    tasks = (vm.Tasks.SourceCollection as MT_ListTyped<MT_TaskBatch>);
                return tasks;
            }
            set
            {
                this.selectedCellsGrid.DataContext = value;
            }
        }
        /// <summary>
        /// Exposes the inner grid itself to the host.
        /// </summary>
        public DataGrid TasksGrid
        {
            get { return this.selectedCellsGrid; }
        }

        public ucAccessingTasks()
        {
            InitializeComponent();
        }
        /// <summary>
        /// With no subscriber, a double-click does nothing.
        /// </summary>
        private void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (clkTaskEdit != null) clkTaskEdit(sender, e);
        }
    }
}
