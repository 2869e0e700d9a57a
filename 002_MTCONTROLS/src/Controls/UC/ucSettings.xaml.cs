/*
 * A WPF settings panel that shows and edits two static Init values: the AutoCAD Core Console
 * executable path and the task start timeout. The constructor copies both into text boxes. Save
 * checks and clamps the timeout, writes both back to Init, then calls ManXml to persist the
 * settings, showing any error in a message box. The browse button only fills the path box; nothing
 * is stored until Save.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Initialization;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucSettings.xaml
    /// </summary>
    public partial class ucSettings : UserControl
    {
        public ucSettings()
        {
            InitializeComponent();         
            txtConsole.Text = TASK_MANAGER.Initialization.Init.ACAD_CONSOLE;
            txtTimeout.Text = TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT.ToString();
            FillToolTips();
        }

        /// <summary>
        /// tool tips
        /// </summary>
        void FillToolTips()
        {
            btnTaskSave.ToolTip = "Save the settings.";
            btnScriptTask.ToolTip = "AutoCAD Core Console application.";
            txtConsole.ToolTip = "AutoCAD Core Console application.";
            txtTimeout.ToolTip = " Delay(timeout) for start  next task in parallel and check what task started.";
          
        }

        #region buttons        
        /// <summary>
        /// save settings
        /// </summary>
        private void btnTaskSave_Click(object sender, RoutedEventArgs e)
        {
            string error_ = string.Empty;
            try
            {
                
                // Timeout rule: non-numeric text, or a number outside 5 to 3600, becomes 5. For
                // example, "2" and "4000" both become 5, and "60" stays 60.
                if (Util.IsNumeric(txtTimeout.Text))
                {
                    TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT = int.Parse(txtTimeout.Text);
                    if (TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT < 5
                        || TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT > 3600)
                    {
                        TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT = 5;
                    }
                }
                else
                {
                    TASK_MANAGER.Initialization.Init.TASK_START_TIMEOUT = 5;
                }
                // The console path is stored exactly as typed, with no check that the file exists.
                TASK_MANAGER.Initialization.Init.ACAD_CONSOLE = txtConsole.Text;

                ManXml man_xml = new ManXml();
                // Only the error string is passed in, so the Init assignments above come before
                // this call.
                man_xml.UpdtaeSettingsXML(out error_);
                if (!string.IsNullOrEmpty(error_))
                {
                    throw new ArgumentException(error_);
                }

            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, Init.LICENSE_TITLE);

            }
        }
        #endregion

        /// <summary>
        /// accoreconsole path
        /// </summary>
        
        private void btnConsole_path(object sender, RoutedEventArgs e)
        {

            // Choosing an .exe only updates txtConsole; Init.ACAD_CONSOLE changes when Save is
            // clicked.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.DefaultExt = ".exe";
            openFileDialog1.Filter = "Autocad console application  (*.exe)|*.exe";

            Nullable<bool> result = openFileDialog1.ShowDialog();
            if (result == true)
            {
                string filename = openFileDialog1.FileName;
                txtConsole.Text = filename;
               
            }
        }
    }
}
