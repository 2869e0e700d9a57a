/*
 * Holds the script path of a script task and raises PropertyChanged when it or Image is set. It
 * also keeps a show flag that defaults to false and raises no notification.
 */
namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MT_TaskBatch_AcadScript : MT_TaskBatch
    {
        private string _image;
        private bool show_window;

        private string script_path;

        public MT_TaskBatch_AcadScript()
        {
            show_window = false;
        }
        public string SCRIPT_PATH
        {
            set
            {
                script_path = value;
                NotifyPropertyChanged("ScriptPath");
            }
            get
            {
                return script_path;
            }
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
                // Only SCR gets a fixed icon path, which overwrites any value set earlier; other
                // task types return the last value set, or null.
                switch (TASK_TYPE)
                {
                    case MT_TASK.SCR: { _image = "/ResourcesRef/scr.png"; } break;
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
