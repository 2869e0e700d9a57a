/*
 * A user control over a combo box named cmbtask that maps the application-launch task kinds LISP,
 * NETDLL and ARX to item positions 0, 1 and 2. SelectItem and GetSelectedItem translate in both
 * directions. Every selection change, from the user or from code, copies the index into a field
 * and raises cmbSelectionChanged so the host can query the new kind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using TASK_MANAGER.Business_Logic.Tasks;


namespace MT_CONTROLS.Controls.ComboBoxes
{
    /// <summary>
    /// Задача рабочая (запуск приложения)
    /// </summary>
    public partial class ComboRunApplicationTask : UserControl
    {
        /// <summary>
        /// A copy of cmbtask.SelectedIndex taken in the selection handler. Writing SELECTED_INDEX
        /// changes only this copy, not the combo box.
        /// </summary>
        int selectedindex;

        public int SELECTED_INDEX
        {
            get { return selectedindex; }
            set { selectedindex = value; }
        }


        public ComboRunApplicationTask()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Task types other than LISP, NETDLL and ARX leave the current selection unchanged.
        /// </summary>
        public void SelectItem(MT_TASK t)
        {
            switch (t)
            {


                case MT_TASK.LISP:
                    {
                        cmbtask.SelectedIndex = 0;
                        break;
                    }
                case MT_TASK.NETDLL:
                    {
                        cmbtask.SelectedIndex = 1;
                        break;
                    }
                case MT_TASK.ARX:
                    {
                        cmbtask.SelectedIndex = 2;
                        break;
                    }

            }
        }

        /// <summary>
        /// Returns UNDEFINED when nothing is selected (index -1).
        /// </summary>
        public MT_TASK GetSelectedItem()
        {
            MT_TASK act = MT_TASK.UNDEFINED;

            // Example: after SelectItem(MT_TASK.NETDLL) the index is 1, which maps back to NETDLL
            // here.
            switch (cmbtask.SelectedIndex)
            {

                case 0:
                    {
                        act = MT_TASK.LISP;
                        break;
                    }
                case 1:
                    {
                        act = MT_TASK.NETDLL;
                        break;
                    }
                case 2:
                    {
                        act = MT_TASK.ARX;
                        break;
                    }

            }

            return act;
        }


        /// <summary>
        /// Событие выбора пользователем задачи
        /// </summary>
        public event EventHandler cmbSelectionChanged;


        /// <summary>
        /// By the time this runs the combo's index has already changed, so cmbSelectionChanged
        /// handlers can call GetSelectedItem and see the new kind. The event itself carries no
        /// data.
        /// </summary>
        private void cmbtask_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            selectedindex = cmbtask.SelectedIndex;
            if (this.cmbSelectionChanged != null)
            {
                this.cmbSelectionChanged(this, EventArgs.Empty);
            }



        }


    }
}
