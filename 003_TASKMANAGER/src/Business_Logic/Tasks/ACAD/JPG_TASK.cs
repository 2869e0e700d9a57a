/*
 * Runs a script built from the MT_JPG resource template, with the task's page setup, layout and
 * plot device, against every matching .dwg drawing in a task's input folder. Through_Folder builds
 * the file list, the list overload of PlotJPG drives the progress balloon and the per-file loop,
 * and the conFile overload creates the script and runs the console up to three times. Errors come
 * back through the out string sEx. Each caller rethrows a non-empty sEx, so an exception on one
 * drawing stops the batch, while a run that only returns false is counted as a failed file.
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
    public class JPG_TASK
    {
        /// <summary>
        /// mutex_id comes after delta_pos here and is forwarded to PlotJPG, where it names the
        /// batch file. Returns false with an empty sEx when PATH_IN is empty or missing or nothing
        /// matches; otherwise it returns PlotJPG's result, even when sEx is set afterwards.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_ACAD tsk, MTD_START_PROGRESS start_progress,
                                          MTD_STOP_PROGRESS stop_progress, Dispatcher dis_, int delta_pos, string mutex_id, out string sEx)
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

                // Only files directly in PATH_IN are listed, not those in subfolders.
                var files = Directory.GetFiles(tsk.PATH_IN);
                if (files == null)
                    return result;

                MT_ListTyped<conFile> okFiles = null;
                okFiles = new MT_ListTyped<conFile>();
                var fileCount = 0;

                foreach (var _file in files)
                {
                    // The lowercased extension means ".DWG" and ".dwg" are both accepted.
                    if (Path.GetExtension(_file).ToLower() != ".dwg")
                        continue;

                    var shortName = Path.GetFileNameWithoutExtension(_file);
                    if (!Util.FileNameIncluded(shortName, tsk.FILE_FILTER))
                        continue;
                    fileCount++;

                    // When Init.IsAllow() is false, only matches numbered up to DEMO_PROCESS_FILE
                    // - 1 are kept; with a limit of 3, the first two matching drawings are kept.
                    if (!Init.IsAllow())
                    {
                        if (fileCount > Init.DEMO_PROCESS_FILE - 1)
                            continue;
                    }

                    // The entry keeps folder and name separately; the per-file overload reads
                    // FULL_PATH_DWG, and ID "-999" and STATUS 0 are the starting values.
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

                // With no matching drawing the method returns false and no progress balloon is
                // opened.
                if (okFiles.Count == 0)
                    return false;

                result = PlotJPG(mutex_id, okFiles, start_progress, stop_progress, tsk, dis_, delta_pos, out sEx);

                // The rethrow sends PlotJPG's message through the catch below, which puts it back
                // in sEx.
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
        /// The list overload of PlotJPG, picked by its second argument being a list rather than a
        /// conFile. It returns false for a null or empty list or after an exception, and otherwise
        /// true only if every processed file succeeded. It adds to COUNT_ERRORS and ERRORS but
        /// overwrites COUNT_CORRECT.
        /// </summary>
        public static bool PlotJPG(string mutex_id, MT_ListTyped<conFile> colFiles, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS stop_progress,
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

                // The synchronous Invoke sets ballon before the loop uses it; Count - 1 is the
                // highest index later passed to StepAction.
                dis_.Invoke(() => { ballon = start_progress(colFiles.Count - 1, task.NAME, task.PATH_OUT, task.Image, delta_pos); });

                for (var i = 0; i < colFiles.Count; i++)
                {
                    // When Init.IsAllow() is false, index DEMO_PROCESS_FILE - 1 is passed over
                    // without plotting or counting; only stop_progress is called for it.
                    if (!Init.IsAllow())
                    {
                        if (i == Init.DEMO_PROCESS_FILE - 1)
                        {
                            ballon.Dispatcher.Invoke(() => { stop = stop_progress(ballon); });
                            continue;
                        }
                    }

                    // Checking stop before each file lets a stop request end the loop between
                    // drawings, after which the totals for finished files are still stored.
                    dis_.Invoke(() => { stop = stop_progress(ballon); });

                    if (stop)
                        break;

                    // Calls the conFile overload, passing task.ID as task_name and
                    // task.PLOT_DEVICE as the device.
                    var isOk = PlotJPG(mutex_id, colFiles[i], task.PAGESETUP, task.LAYOUT, task.ID, task.PLOT_DEVICE, task.SHOW_CONSOLE, out sEx);

                    // A non-empty sEx aborts the loop through the catch, skipping the totals and
                    // returning false.
                    if (!string.IsNullOrEmpty(sEx))
                        throw new ArgumentException(sEx);
                    // A false result counts one error and appends the name plus ";" to the list;
                    // failures A and B give "A;B;".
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

                    // Because Invoke blocks, the captured i is still this iteration's value when
                    // StepAction runs.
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
        /// Per-file overload: checks that the drawing exists, creates the script from the resource
        /// template, and runs it through the console. It returns true only when a run succeeds, and
        /// false with sEx set on any exception.
        /// </summary>
        public static bool PlotJPG(string mutex_id, conFile file, string page_setup, string layout, string task_name, string device, bool show, out string sEx)
        {
            sEx = string.Empty;

            var result = false;
            try
            {
                if (!File.Exists(file.FULL_PATH_DWG))
                {
                    throw new ArgumentException(file.FULL_PATH_DWG + "- does not exist on driver");
                }

                // The batch file is named from mutex_id, so the same name is reused for each
                // drawing in one batch.
                string BAT_NAME = mutex_id + ".bat";

                AcadScriptRunner SCR_RUNNER = new AcadScriptRunner();
                AcadSqriptCreater SCR_CREATOR = new AcadSqriptCreater();

                string rsc = Resource.MT_JPG;      
                var new_script  = SCR_CREATOR.CreateSCRFileJPGres(file.FULL_PATH_DWG, file.ID, file.PATH_OUT, page_setup, layout, task_name, device, rsc, out sEx);

                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }

                // Quoting keeps each path one argument even when it contains spaces.
                new_script = "\"" + new_script + "\"";

                var console = "\"" + Init.ACAD_CONSOLE + "\"";
                var dwg     = "\"" + file.FULL_PATH_DWG + "\"";

                result = SCR_RUNNER.RunAcadScript(BAT_NAME, console, dwg, new_script, show, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw  new ArgumentException(sEx);
                }

                // A failed run is retried at most twice, and only while MT_MULTI_TASKS.is_stop
                // stays false. If the first run returns false and is_stop is set before the check,
                // no retry happens and false is returned.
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
