/*
 * Holds the program's shared static settings and license state, which InitMain fills at startup.
 * InitMain checks the stored license and sets stam to 9 on success, calls ManXml.ReadSettingsXML,
 * and looks for the console executable when ACAD_CONSOLE names no existing file. It then builds
 * the display strings for version, license type, task and file limits and company. IsAllow turns
 * the stam marker into the yes or no that the task scheduler uses to cap how many tasks run.
 */
using System;
using System.IO;
using TASK_MANAGER.Business_Logic.XML;

namespace TASK_MANAGER.Initialization
{
    #region Описание
    /// <summary>Инициализация с проверкой валидности Лицензии</summary>
    #endregion
    public class Init
    {
        /// <summary>Путь к консольной программе</summary>
        public static string ACAD_CONSOLE = string.Empty;

        /// <summary>Время старта задачи</summary>
        public static int TASK_START_TIMEOUT = 0;

        /// <summary>Количество выполнений в бесплатой версии</summary>
        public static int DEMO_PROCESS_FILE = 5;

        /// <summary>Количество задач в бесплатой версии</summary>
        public static int DEMO_PROCESS_TASK = 5;

        /// <summary>Срок действия лицензии в днях</summary>
        public static int trial_day = 0;

        /// <summary>Title MTB</summary>
        public static string LICENSE_TITLE_FREE = "Free license"; // ViewMod

        public static string LICENSE_TITLE_TRIAL = "Trial license"; // ViewMod

        /// <summary>
        /// Caption for the message boxes shown by the scheduler and the license check.
        /// </summary>
        public static string LICENSE_TITLE = "MTB";

        /// <summary>Версия MTB</summary>
        public static string mtb_version;

        /// <summary>Данные о лицензии - про </summary>
        public static string mtb_license;
        public static string LICENSE_ABOUT_USER = "Named user";
        public static string LICENSE_ABOUT_FREE = "Free";

        /// <summary>Данные о лицензии - кому лицензиия > </summary>
        public static string mtb_company;
        /// <summary>
        /// Copied into mtb_company only when non-empty; otherwise mtb_company keeps what it held,
        /// null at first.
        /// </summary>
        public static string Company_name = string.Empty;

        /// <summary>Кол-во задач в MTB</summary>
        public static string mtb_tasks_count;

        /// <summary>Кол-во одновременных массовых задач в MTB</summary>
        public static string mtb_files_count;

        /// <summary>Глобальная переменная доступа</summary>
        public static int stam = 0;
        public static int jwet = 0;

        /// <summary>Номер диска для поиска файлов по предпочтительным папкам</summary>
        public static int drive_number = Int32.Parse(Resource.drive_number);
        /// <summary>
        /// Both drive numbers are parsed from resource strings when the class is first used; a
        /// value that is not an integer makes the type initializer throw.
        /// </summary>
        public static int drive_number_tr = Int32.Parse(Resource.drive_number_tr);

        /// <summary>
        /// Runs the startup steps in order and reports the first failure through sErr instead of
        /// throwing; the steps after a failure are skipped, so fields such as mtb_version can stay
        /// unset.
        /// </summary>
        public static void InitMain(out string sErr)
        {
            sErr = string.Empty;

            try
            {
                // Проверить валидность лицензии
                if (melvavex.Permit.validateLicenseFile(0, null))
                {
                    // 9 is the marker IsAllow tests; a failed check does not reset it, so a value
                    // set by an earlier success stays.
                    stam = 9;
                }

                // Проверить валидность Config-файла + Переменные для синхронизации
                ManXml d = new global::TASK_MANAGER.Business_Logic.XML.ManXml();
                d.ReadSettingsXML(out sErr);
                // A settings error is rethrown so the catch below copies the same message back
                // into sErr and stops the later steps.
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                // Проверить доступность FIND консоли, если недоступен, поискать
                if (!File.Exists(ACAD_CONSOLE))
                {
                    // When nothing is found and nothing throws, FindConsole returns an empty
                    // string with no error, so ACAD_CONSOLE becomes empty and InitMain still
                    // reports success.
                    ACAD_CONSOLE = FindConsole(out sErr);
                    if (!string.IsNullOrEmpty(sErr))
                    {
                        throw new ArgumentException(sErr);
                    }
                }

                // ВЕРСИЯ MTB
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
                string s_v = fvi.ProductVersion;

                mtb_version = "MTB-" + s_v;

                // ЛИЦЕНЗИЯ
                if (stam == 9)
                {
                    mtb_license = LICENSE_ABOUT_USER;
                    mtb_tasks_count = "unlimited";
                    mtb_files_count = "unlimited";
                }
                else
                {
                    mtb_license = LICENSE_TITLE_TRIAL; // ViewMod
                    // Without a license the limits are the demo counts as text, 5 and 5 unless
                    // changed elsewhere.
                    mtb_tasks_count = DEMO_PROCESS_TASK.ToString();
                    mtb_files_count = DEMO_PROCESS_FILE.ToString();
                }

                // КОМПАНИЯ
                // если есть NAME, то вывести
                if (!string.IsNullOrEmpty(Company_name))
                {
                    mtb_company = Company_name;
                }
            }
            catch (Exception exc)
            {

                // ERROR
                sErr = exc.Message;
            }
        }


        public static bool IsAllow()
        {
            bool r = false;

            // Only 9 counts as licensed; 0, the starting value, and any other value give false.
            if (Init.stam == 9)
            {
                r = true;
            }

            return r;
        }


        /// <summary>Поиск консоли</summary>
        private static string FindConsole(out string sErr)
        {
            // Returns the path of the first console executable found, or empty; when a lookup
            // throws, sErr carries the message.
            string acad_console = string.Empty;
            sErr = string.Empty;

            try
            {
                string sub_location = @"Program Files\Autodesk";
                string location = sub_location;

                // Найти существующий диск для поиска
                string[] drives = Directory.GetLogicalDrives();
                // Keeps the first drive root that has Program Files\Autodesk. If none has it,
                // location stays at the last drive's path, GetDirectories then throws, and the
                // result is empty with an error.
                foreach (var item in drives)
                {
                    location = Path.Combine(item, sub_location);

                    if (Directory.Exists(location))
                    {
                        break;
                    }
                }


                // Only subfolders whose names contain AutoCAD are searched, in the order the file
                // system returns them.
                string[] adir = Directory.GetDirectories(location, "*AutoCAD*");

                foreach (var item in adir)
                {
                    // IF FIND
                    string[] f = Directory.GetFiles(item, "accoreconsole.exe", SearchOption.AllDirectories);
                    if (f == null)
                    {
                        continue;
                    }

                    if (f.Length == 0)
                    {
                        continue;
                    }

                    // The first match wins, so with several installs the chosen file depends on
                    // folder and file order.
                    acad_console = f[0];
                    break;
                }
            }
            catch (Exception exc)
            {

                // ERROR
                sErr = exc.Message;
            }

            // END
            return acad_console;
        }
    }
}
