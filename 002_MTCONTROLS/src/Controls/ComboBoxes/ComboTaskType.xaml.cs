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
        /// Each case must stay in step with the XAML item order: 0 Export, 1 Import, 2 Auto export,
        /// 3 Export COGO, 4 Import COGO.
        /// </summary>
        public void SelectItem(MT_TASK t)
        {
            switch (t)
            {

                case MT_TASK.TASKAUTOEXPORT:
                    {
                        cmbtask.SelectedIndex = 2;
                        break;
                    }
                case MT_TASK.TASKEXPORT:
                    {
                        cmbtask.SelectedIndex = 0;
                        break;
                    }
                case MT_TASK.TASKIMPORT:
                    {
                        cmbtask.SelectedIndex = 1;
                        break;
                    }


                case MT_TASK.TASKEXPORTCOGO:
                    {
                        cmbtask.SelectedIndex = 3;
                        break;
                    }
                case MT_TASK.TASKIMPORTCOGO:
                    {
                        cmbtask.SelectedIndex = 4;
                        break;
                    }

            }
        }

        /// <summary>
        /// Inverse of SelectItem; any index outside 0 to 4, including -1 when nothing is selected,
        /// yields NONE.
        /// </summary>
        public MT_TASK GetSelectedItem()
        {
            MT_TASK act = MT_TASK.NONE;

            switch (cmbtask.SelectedIndex)
            {

                case 2:
                    {
                        act = MT_TASK.TASKAUTOEXPORT;
                        break;
                    }
                case 0:
                    {
                        act = MT_TASK.TASKEXPORT;
                        break;
                    }
                case 1:
                    {
                        act = MT_TASK.TASKIMPORT;
                        break;
                    }

                case 3:
                    {
                        act = MT_TASK.TASKEXPORTCOGO;
                        break;
                    }
                case 4:
                    {
                        act = MT_TASK.TASKIMPORTCOGO;
                        break;
                    }

            }

            return act;
        }


        /// <summary>
        /// Событие выбора пользователем задачи
        /// </summary>
        public event EventHandler cmbSelectionChanged;


        private void cmbtask_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // SELECTED_INDEX mirrors the combo only through this handler; setting the property
            // does not change the combo.
            selectedindex = cmbtask.SelectedIndex;
            if (this.cmbSelectionChanged != null)
            {
                this.cmbSelectionChanged(this, EventArgs.Empty);
            }



        }


    }
}
