/*
 * Shows an about panel whose labels are filled from static values on Init when the control is
 * built, and lets the user activate a license by entering a username and clicking a button.
 * Exceptions from filling the labels or from license validation are shown in a message box titled
 * Init.LICENSE_TITLE instead of propagating. Hyperlink navigation requests are passed to the
 * operating system to open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.melvavex;

namespace MT_CONTROLS.Controls.UC
{
    /// <summary>
    /// Interaction logic for ucAbout.xaml
    /// </summary>
    public partial class ucAbout : UserControl
    {
        public ucAbout()
        {
            InitializeComponent();
            // FillForm reads and writes named elements, so it must run after InitializeComponent
            // has created them.
            FillForm();
        }

        #region Private Methods

        private void FillToolTips()
        {
            btnLicense.ToolTip = "Load and activate license.";
            txtUserName.ToolTip = "Take licence file using registered username.";
        }
        
        private void FillForm()
        {
            string errMSG = string.Empty;
            try
            {
                lblVersionVal.Content = Init.mtb_version;
                lblLicenceVal.Content = Init.mtb_license;
                lblCompanyVal.Content = Init.mtb_company;
                lblTasksCountVal.Content = Init.mtb_tasks_count;
                lblFilesCountVal.Content = Init.mtb_files_count;

                // Tool tips are set only if all five labels were filled without an exception.
                FillToolTips();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        #endregion
        
        #region Controls Events

        private void btnLicense_Click(object sender, RoutedEventArgs e)
        {
            string errMSG = string.Empty;
            try
            {
                // Only a true result sets Init.stam and reports success; a false result shows no
                // message at all.
                if (Permit.validateLicenseFile(1, txtUserName.Text))
                {
                    Init.stam = 9;
                    MessageBox.Show("Liicence is activated. Please restart application.", Init.LICENSE_TITLE);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Init.LICENSE_TITLE);
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops WPF from also trying to navigate the hyperlink
            // itself.
            e.Handled = true;
        }

        #endregion
    }
}
