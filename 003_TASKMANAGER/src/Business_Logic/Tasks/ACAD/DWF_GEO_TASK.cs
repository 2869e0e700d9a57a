/*
 * Runs a DWF publish over every matching .dwg drawing in a task's input folder, building a DSD
 * file and a script from resource templates and running them through the console executable named
 * by Init.ACAD_CONSOLE. Through_Folder filters the folder into a list of conFile entries.
 * PlotDwfGeo walks that list and sends its progress calls through the Dispatcher. PublishDwfGeo
 * handles one drawing with up to three console runs. Each method catches its own exceptions into
 * the out string sEx and each caller rethrows a non-empty sEx, so a missing drawing or a failed
 * script creation ends the whole batch, while a run that just returns false is counted in
 * COUNT_ERRORS and ERRORS.
 */
using SCRIPT_CREATER_TOOL;
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.Main;
using TASK_MANAGER.MT_Features;

namespace TASK_MANAGER.Business_Logic.Tasks.ACAD
{
    public class DWF_GEO_TASK
    {
        /// <summary>
        /// Returns false with an empty sEx when PATH_IN is empty or missing, or when no file passes
        /// the filters. Otherwise it returns PlotDwfGeo's result, and still returns that value when
        /// sEx ends up non-empty, because the rethrow comes after the assignment.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_ACAD tsk, MTD_START_PROGRESS start_progress,
                                          MTD_STOP_PROGRESS stop_progress, Dispatcher dis_, string mutex_id,
                                          int deleta_pos, out string sEx)
        {
            var result   = false;
            sEx          = string.Empty;
            var countErr = 0;
            var errors   = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(tsk.PATH_IN))
                    return result;
                if (!Directory.Exists(tsk.PATH_IN))
                    return result;

                // Directory.GetFiles without a pattern lists only the top level of PATH_IN, so
                // drawings in subfolders are not picked up.
                var files = Directory.GetFiles(tsk.PATH_IN);
                if (files == null)
                    return result;

                MT_ListTyped<conFile> okFiles = null;
                okFiles = new MT_ListTyped<conFile>();
                var fileCount = 0;

                foreach (var _file in files)
                {
                    // Path.GetExtension keeps the dot and ToLower makes the test case-insensitive,
                    // so "Plan.DWG" passes.
                    if (Path.GetExtension(_file).ToLower() != ".dwg")
                        continue;

                    var shortName = Path.GetFileNameWithoutExtension(_file);
                    if (!Util.FileNameIncluded(shortName, tsk.FILE_FILTER))
                        continue;
                    // fileCount counts only names that passed both the extension and the filter
                    // test, so the limit below applies to matching drawings, not to every file in
                    // the folder.
                    fileCount++;

                    // When Init.IsAllow() is false, a drawing is kept only while fileCount ≤
                    // DEMO_PROCESS_FILE - 1. With DEMO_PROCESS_FILE = 5, the first four matches
                    // are kept, and the fifth and later ones are skipped while the loop still
                    // visits them.
                    if (!Init.IsAllow())
                    {
                        if (fileCount > Init.DEMO_PROCESS_FILE - 1)
                            continue;
                    }

                    // Each entry starts with ID "-999" and STATUS 0 and stores folder and name
                    // separately; PublishDwfGeo later reads its FULL_PATH_DWG.
                    var file = new conFile();
                    file.ID       = "-999";
                    file.NAME     = shortName;
                    file.TYPE     = "dwg";
                    file.PATH     = tsk.PATH_IN;
                    file.PATH_OUT = tsk.PATH_OUT;
                    var state = "0";
                    file.STATUS = int.Parse(state);
                    okFiles.Add(file);
                }

                // An empty list returns false without calling PlotDwfGeo, so no progress balloon
                // is opened.
                if (okFiles.Count == 0)
                    return false;

                result = PlotDwfGeo("test22", okFiles, start_progress, stop_progress, tsk, dis_, deleta_pos, out sEx);

                // A message from PlotDwfGeo is rethrown into the catch below, which copies it back
                // into sEx for the caller.
                if (!string.IsNullOrEmpty(sEx))
                    throw new ArgumentException(sEx);
                tsk.COUNT_ERRORS = tsk.COUNT_ERRORS + countErr;
                tsk.ERRORS       = tsk.ERRORS + errors;
            }
            catch (Exception exc)
            {
                sEx = exc.Message;
            }

            return result;
        }

        /// <summary>
        /// Publishes the files in list order and returns true only if every processed file
        /// succeeded. It returns false at once for a null or empty list, and false after any
        /// exception. COUNT_CORRECT is overwritten with this run's count, while COUNT_ERRORS and
        /// ERRORS are added to.
        /// </summary>
        public static bool PlotDwfGeo(string mutex_id, MT_ListTyped<conFile> colFiles, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS stop_progress,
                                      MT_TaskBatch_ACAD task, Dispatcher dis_, int delta_pos, out string sEx)
        {
            sEx = string.Empty;
            var stop  = false;
            var state = true;
            var err   = 0;
            var files = string.Empty;

            var count_ok = 0;
            try
            {
                if (colFiles == null)
                    return stop;
                if (colFiles.Count == 0)
                    return stop;

                ProgressBallon ballon = null;

                // Dispatcher.Invoke blocks until the delegate has run, so ballon is set before the
                // loop reads it. The maximum passed is Count - 1, the last index later given to
                // StepAction; three files give 2.
                dis_.Invoke(() => { ballon = start_progress(colFiles.Count - 1, task.NAME, task.PATH_OUT, task.Image, delta_pos); });

                for (var i = 0; i < colFiles.Count; i++)
                {
                    // When Init.IsAllow() is false, the file at index DEMO_PROCESS_FILE - 1 is
                    // neither published nor counted. Only stop_progress is called, on the
                    // balloon's own dispatcher, and then the loop moves on.
                    if (!Init.IsAllow())
                    {
                        if (i == Init.DEMO_PROCESS_FILE - 1)
                        {
                            ballon.Dispatcher.Invoke(() => { stop = stop_progress(ballon); });
                            continue;
                        }
                    }

                    // stop_progress is asked before each file, so a stop request ends the loop
                    // before the next drawing starts. The totals below are still written for the
                    // files already done.
                    dis_.Invoke(() => { stop = stop_progress(ballon); });

                    if (stop)
                        break;

                    var isOk = PublishDwfGeo(mutex_id, colFiles[i], task.PAGESETUP, task.LAYOUT, task.ID, task.Has3DDWF, task.SHOW_CONSOLE, out sEx);

                    // A non-empty sEx jumps to the catch, so this run's totals are not written and
                    // the method returns false.
                    if (!string.IsNullOrEmpty(sEx))
                        throw new ArgumentException(sEx);
                    // A plain false result counts as an ordinary failure. The name is appended
                    // with a trailing ";", so failures A and B add "A;B;" to task.ERRORS.
                    if (!isOk)
                    {
                        ballon.Dispatcher.Invoke(() => { ballon.StepAction(i); });
                        err++;
                        files += colFiles[i].NAME + ";";

                        state = false;
                    }
                    else
                    {
                        count_ok++;
                    }

                    // Invoke runs synchronously, so the lambda sees the current i before the loop
                    // advances.
                    ballon.Dispatcher.Invoke(() => { ballon.StepAction(i); });
                }

                task.COUNT_ERRORS      = task.COUNT_ERRORS + err;
                task.ERRORS            = task.ERRORS + files;
                task.COUNT_CORRECT     = count_ok;
            }
            catch (Exception exc)
            {
                sEx = exc.Message;
                state = false;
            }

            return state;
        }

        /// <summary>
        /// Checks that the drawing exists, builds a DSD file and then a script that is given that
        /// DSD, and runs the script through the console. Returns true only when a run reports
        /// success, and false with sEx set on any exception.
        /// </summary>
        public static bool PublishDwfGeo(string mutex_id, conFile file, string page_setup, string lay_out, string task_name, int Has3DDWF, bool show, out string sEx)
        {
            sEx = string.Empty;

            var result = false;
            try
            {
                if (!File.Exists(file.FULL_PATH_DWG))
                {
                    throw new ArgumentException(file.FULL_PATH_DWG + "- does not exist on driver");
                }

              
                // The batch file is named from task_name, which PlotDwfGeo fills with task.ID.
                string BAT_NAME = task_name + ".bat";

                AcadScriptRunner SCR_RUNNER = new AcadScriptRunner();
                AcadSqriptCreater SCR_CREATOR = new AcadSqriptCreater();

                // The DSD is created first because CreateSCRFileGeoDWFRes takes its result as an
                // input.
                string rsc_1 = Resource.mt_dwf_geo_dsd;   
                var dsd = SCR_CREATOR.CreateDSDFileRes(file.FULL_PATH_DWG, file.PATH_OUT,page_setup, lay_out, task_name, Has3DDWF, rsc_1, out  sEx);

                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }
                string rsc = Resource.mt_dwf_geo;   
                var new_script = SCR_CREATOR.CreateSCRFileGeoDWFRes(file.FULL_PATH_DWG, dsd, file.ID, task_name, rsc, out sEx);

                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }

                // The script, console and drawing paths are wrapped in double quotes, as
                // command-line arguments that contain spaces need.
                new_script = "\"" + new_script + "\"";

                var console = "\"" + Init.ACAD_CONSOLE + "\"";
                var dwg     = "\"" + file.FULL_PATH_DWG + "\"";

                result = SCR_RUNNER.RunAcadScript(BAT_NAME, console, dwg, new_script, show, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw  new ArgumentException(sEx);
                }

                // Allows up to three runs in all. A second or third run happens only when the
                // previous one returned false and MT_MULTI_TASKS.is_stop is false. If run one
                // returns false and run two returns true, the third is skipped. Any run that sets
                // sEx ends the retries through the catch.
                if (!result)
                {
                    if (!MT_MULTI_TASKS.is_stop)
                    {
                        result = SCR_RUNNER.RunAcadScript(BAT_NAME, console, dwg, new_script, show, out sEx);
                        if (!string.IsNullOrEmpty(sEx))
                        {
                            throw new ArgumentException(sEx);
                        }
                    }
                }

                if (!result)
                {
                    if (!MT_MULTI_TASKS.is_stop)
                    {
                        result = SCR_RUNNER.RunAcadScript(BAT_NAME, console, dwg, new_script, show, out sEx);
                        if (!string.IsNullOrEmpty(sEx))
                        {
                            throw new ArgumentException(sEx);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                sEx = exc.Message;
            }

            return result;
        }
    }
}
