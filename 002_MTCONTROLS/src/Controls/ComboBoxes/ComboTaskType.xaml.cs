/*
 * A user control over a combo box named cmbtask that maps the output task kinds DWF_GEO, PDF, PLT,
 * JPG and PNG to item positions 0 to 4. SelectItem writes the index for a kind and GetSelectedItem
 * reads the kind back from the index. Each selection change stores the new index in a field and
 * raises cmbSelectionChanged, which lets the host call GetSelectedItem to learn the chosen kind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using TASK_MANAGER.Business_Logic.Tasks;


namespace MT_CONTROLS.Controls.ComboBoxes
{
    /// <summary>
    /// Task type combo 
    /// </summary>
    public partial class ComboTaskType : UserControl
    {
        /// <summary>
        /// Updated only by the selection handler. Writing SELECTED_INDEX changes this copy and
        /// leaves cmbtask untouched.
        /// </summary>
        int selectedindex;

        public int SELECTED_INDEX
        {
            get { return selectedindex; }
            set { selectedindex = value; }
        }


        public ComboTaskType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each case must stay in step with the XAML item order: 0 DWF, 1 PDF, 2 PLT, 3 JPG,
        /// 4 PNG.
        /// </summary>
        public void SelectItem(MT_TASK t)
        {
            // Any other task kind leaves the current selection as it was, so an unsupported kind
            // does not clear an earlier choice.
            switch (t)
            {

                case MT_TASK.PLT:
                    {
                        cmbtask.SelectedIndex = 2;
                        break;
                    }
                case MT_TASK.DWF_GEO:
                    {
                        cmbtask.SelectedIndex = 0;
                        break;
                    }
                case MT_TASK.PDF:
                    {
                        cmbtask.SelectedIndex = 1;
                        break;
                    }


                case MT_TASK.JPG:
                    {
                        cmbtask.SelectedIndex = 3;
                        break;
                    }
                case MT_TASK.PNG:
                    {
                        cmbtask.SelectedIndex = 4;
                        break;
                    }

            }
        }

        /// <summary>
        /// Inverse of SelectItem; any index outside 0 to 4, including -1 when nothing is selected,
        /// yields UNDEFINED.
        /// </summary>
        public MT_TASK GetSelectedItem()
        {
            MT_TASK act = MT_TASK.UNDEFINED;

            // Example: picking the second item gives index 1, which maps to PDF here, and
            // SelectItem(PDF) sets that same index.
            switch (cmbtask.SelectedIndex)
            {

                case 2:
                    {
                        act = MT_TASK.PLT;
                        break;
                    }
                case 0:
                    {
                        act = MT_TASK.DWF_GEO;
                        break;
                    }
                case 1:
                    {
                        act = MT_TASK.PDF;
                        break;
                    }

                case 3:
                    {
                        act = MT_TASK.JPG;
                        break;
                    }
                case 4:
                    {
                        act = MT_TASK.PNG;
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
        /// WPF raises SelectionChanged for changes made in code too, so SelectItem also triggers
        /// cmbSelectionChanged whenever it moves the selection.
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
