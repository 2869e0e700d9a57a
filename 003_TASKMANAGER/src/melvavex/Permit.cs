/*
 * Loads a license file and checks it with LicenseAuthorization against the public key from the
 * resources. With run 0 it reads, without any prompt, the copy stored under the user's local
 * application data and named after the Windows user. With run 1 it asks for a file, stores a copy
 * there and checks the chosen file. It returns the check's result, and false when no license is
 * loaded.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

using TASK_MANAGER.melvavex.Security;

namespace TASK_MANAGER.melvavex
{
    /// <summary>
    /// Проверка и установка лицензии
    /// </summary>
    public sealed class Permit
    {

        /// <summary>
        /// Проверка лицензии 
        /// </summary>
        /// <param name="user">Имя пользователя</param>
        public static bool validateLicenseFile(int run, string user = null)
        {
            bool mtValed = false;

            try
            {
                License lic = null;
                bool is_dialog = false;
                bool is_user = false;

                // Открытый ключ
                string pub_path = Resource.publicKey;

                // Путь к лицензии
                string lic_path = System.Windows.Forms.Application.LocalUserAppDataPath + "\\" + System.Environment.UserName + "_user.lic";


                // Считать сохраненную лицензию
                if (File.Exists(lic_path) && run == 0)
                {
                    // With run 0 and no stored file nothing is loaded and false is returned
                    // without a message.
                    lic = License.Load(lic_path);
                    is_user = true;
                }
                // Установить новую лицензию
                else if (run == 1)
                {
                    is_dialog = true;

                    System.Windows.Forms.OpenFileDialog OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
                    OpenFileDialog.Filter = "User License Files (*.lic)|*.lic";
                    OpenFileDialog.Title = "Select License File";

                    if (OpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            // File.Copy without overwrite throws when the target exists, so the
                            // old copy is deleted first.
                            if (File.Exists(lic_path))
                            {
                                File.Delete(lic_path);
                            }

                            File.Copy(OpenFileDialog.FileName, lic_path);
                            lic = License.Load(OpenFileDialog.FileName);
                        }
                        catch
                        {
                            // If storing the copy fails, the chosen file is still loaded and
                            // checked; it is just not kept for the next run 0 call.
                            lic = License.Load(OpenFileDialog.FileName);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Валидция
                if (lic != null)
                {
                    // The dialog and stored-file flags and the optional user name are passed on to
                    // the validator.
                    bool die = LicenseAuthorization.ValidateLicense(lic, pub_path,
                                                                          is_dialog: is_dialog, is_user: is_user, user: user);

                    return die;
                }

                if (run == 1)
                {
                    System.Windows.Forms.MessageBox.Show("License File Not Supplied!", TASK_MANAGER.Initialization.Init.LICENSE_TITLE);
                }

                return false;
            }
            catch (System.Security.SecurityException ex)
            {
                // Only a SecurityException is caught here, shown and turned into false; other
                // exceptions reach the caller.
                System.Windows.Forms.MessageBox.Show(ex.Message, TASK_MANAGER.Initialization.Init.LICENSE_TITLE);
            }

            return mtValed;

        }
    }
}
