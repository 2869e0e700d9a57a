/*
 * Adds only an icon and a show flag to MT_TaskBatch for copy tasks. COPY_FILES_TASK reads the
 * paths and the filter from the base fields.
 */
namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MT_TaskBatch_CopyFiles : MT_TaskBatch
    {
        private string _image;
        private bool show_window;

        public MT_TaskBatch_CopyFiles()
        {
            show_window = false;
        }

        public string Image
        {
            set
            {
                _image = value;
                NotifyPropertyChanged("Image");
            }
            get
            {
                // COPY_FILES always yields the copy icon and overwrites any value set before;
                // other types return the last value set, or null.
                switch (TASK_TYPE)
                {
                    case MT_TASK.COPY_FILES: { _image = "/ResourcesRef/copyfiles.png"; } break;
                };
                return _image;
            }
        }

        public bool SHOW_CONSOLE
        {
            set { show_window = value; }
            get { return show_window; }
        }

        #region Notify Changed Properted

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check means nothing is raised while no listener is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
