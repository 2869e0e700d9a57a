/*
 * Holds the plot and export settings of a drawing task on top of the MT_TaskBatch fields: page
 * setup, layout, a 3D value and a plot device. It raises PropertyChanged when most of them are
 * set. The Image getter picks an icon path from TASK_TYPE, and a show flag defaults to false.
 */
namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MT_TaskBatch_ACAD : MT_TaskBatch
    {
        private string _image;

        private string pagesetup;
        private string layout;
        private int threeD;
        private string PlotDevice;
        private bool show_window;

        public MT_TaskBatch_ACAD()
		{
			show_window = false;
		}

        public string PAGESETUP
        {
            set 
            { 
                pagesetup = value;
                // Each setter reports a short name of its own rather than the property name:
                // "Pagesetup", "Layout", "3D" and "Device". Listeners must match these strings.
                NotifyPropertyChanged("Pagesetup");
            }
            get 
            {               
                return pagesetup; 
            }
        }

        public string LAYOUT
        {
            set 
            { 
                layout = value;
                NotifyPropertyChanged("Layout");
            }
            get 
            {
                return layout; 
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
                // For the five export types the getter overwrites _image with a fixed icon path,
                // so any value set earlier is lost. For any other type it returns whatever was
                // last set, or null. Reading Image raises no notification.
                switch (TASK_TYPE)
                {
                    case MT_TASK.DWF_GEO:
                        {
                            _image = "/ResourcesRef/dwf.png";
                        } break;
                    case MT_TASK.PLT: { _image = "/ResourcesRef/plt.png"; } break;
                    case MT_TASK.PDF: { _image = "/ResourcesRef/pdf.png"; } break;
                    case MT_TASK.JPG: { _image = "/ResourcesRef/jpg.png"; } break;
                    case MT_TASK.PNG: { _image = "/ResourcesRef/png.png"; } break;
                };
                return _image;
            }
        }

        public int Has3DDWF
        {
            set 
            { 
                threeD = value;
                NotifyPropertyChanged("3D");
            }
            get 
            { 
                return threeD; 
            }
        }

        public string PLOT_DEVICE
        {
            set 
            { 
                PlotDevice = value;
                NotifyPropertyChanged("Device");
            }
            get 
            { 
                return PlotDevice; 
            }
        }

		/// <summary>
		/// SHOW_CONSOLE is the only property here whose setter raises no notification.
		/// </summary>
		public bool SHOW_CONSOLE
		{
			set { show_window = value; }
			get { return show_window; }
		}
        #region Notify Changed Properted

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscriber PropertyChanged is null, and nothing is raised.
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
