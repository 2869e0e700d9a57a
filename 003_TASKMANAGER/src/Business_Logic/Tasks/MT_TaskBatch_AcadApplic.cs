/*
 * Holds the command and application path of a task that runs a program inside drawings, and raises
 * PropertyChanged when they or Image are set. ARX_TASK reads COMMAND, PATH_APPLICATION, ID and
 * SHOW_CONSOLE from it for every file. The Image getter picks an icon path for the ARX, NETDLL and
 * LISP types.
 */
namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MT_TaskBatch_AcadApplic : MT_TaskBatch
    {
        private string _image;
		private bool show_window;
	
		private string command;
		private string path_application;

		public MT_TaskBatch_AcadApplic()
		{
            show_window = false;
		}
		
		public string COMMAND
		{
			set 
			{               
				command = value;
                NotifyPropertyChanged("Command");
			}
			get 
			{
                return command; 
			}
		}

		public string PATH_APPLICATION
		{
			set 
			{
				path_application = value;
                NotifyPropertyChanged("PathApplication");
			}
			get 
			{
                return path_application; 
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
				// For ARX, NETDLL and LISP the getter replaces any value that was set; other types
				// return the last value set, or null.
				switch (TASK_TYPE)
				{
					case MT_TASK.ARX: { _image = "/ResourcesRef/arx.png"; } break;
					case MT_TASK.NETDLL: { _image = "/ResourcesRef/dll.png"; } break;
					case MT_TASK.LISP: { _image = "/ResourcesRef/lsp.png"; } break;
				};
				return _image;
			}
		}

        /// <summary>
        /// Passed as the show flag to each console run of the task's files; it defaults to false
        /// and raises no notification.
        /// </summary>
        public bool SHOW_CONSOLE
        {
            set { show_window = value; }
            get { return show_window; }
        }

        #region Notify Changed Properted

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
