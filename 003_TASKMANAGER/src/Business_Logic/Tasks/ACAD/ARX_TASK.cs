/*
 * Runs a task's command against each matching drawing in its input folder by launching a generated
 * script through an external console program. Through_Folder scans PATH_IN for .dwg files that
 * pass FILE_FILTER and the demo limit, and wraps each one as a conFile. It hands that list to the
 * list overload of RunARX_ACAD, which creates a progress balloon on the UI thread, polls
 * stop_progress before each file, calls the single-file overload and writes error and success
 * counts back onto the task. The single-file overload builds the script, runs it through a batch
 * file named after mutex_id, and retries on failure. Every public method catches its exceptions
 * and reports them as a message in sEx.
 */
using SCRIPT_CREATER_TOOL;
using System;
using TASK_MANAGER.MT_Features;
using TASK_MANAGER.Initialization;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TASK_MANAGER.Business_Logic.Tasks.ACAD
{ 
    public class ARX_TASK
    {
        /// <summary>
        /// Returns false with sEx left empty when PATH_IN is empty or missing, or when no file
        /// qualifies; otherwise it returns the list overload's result.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_AcadApplic tsk, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS
            stop_progress, Dispatcher dis_, int delta_pos, string mutex_id, out string sEx)
        {
            bool done = false;
            sEx = string.Empty;

            int fail = 0;
            string file_name_fail = string.Empty;
            try
            {

                if (string.IsNullOrEmpty(tsk.PATH_IN)) return done;
                if (!System.IO.Directory.Exists(tsk.PATH_IN)) return done;

                // GetFiles without a search option lists only the folder's top level, so drawings
                // in subfolders are not processed.
                string[] Files = System.IO.Directory.GetFiles(tsk.PATH_IN);
                if (Files == null) return done;

                MT_ListTyped<TASK_MANAGER.MT_Features.conFile> colF = null;
                colF = new MT_ListTyped<conFile>();

                int count_pass_demo = 0;
                foreach (string path in Files)
                {
                    // The extension is compared in lower case, so .DWG and .Dwg also qualify.
                    if (System.IO.Path.GetExtension(path).ToLower() != ".dwg")
                    {
                        continue;
                    }
                    // NAME holds the bare file name without extension, and FILE_FILTER is tested
                    // against that bare name.
                    string file = System.IO.Path.GetFileNameWithoutExtension(path);
                    if (!Util.FileNameIncluded(file, tsk.FILE_FILTER))
                    {
                        continue;
                    }
                    // count_pass_demo counts only files that passed both checks, so the demo limit
                    // applies to qualifying drawings alone.
                    count_pass_demo++;

                    if (!Init.IsAllow())
                    {
                        // Without Init.IsAllow() only the first DEMO_PROCESS_FILE - 1 qualifying
                        // files are kept. With a limit of 5, counts 1 to 4 are added and the fifth
                        // file onward is skipped; the loop keeps scanning rather than breaking.
                        if (count_pass_demo > Init.DEMO_PROCESS_FILE - 1)
                        {
                            continue;
                        }
                    }

                    conFile f = new conFile();

                    // Every entry gets the fixed ID "-999" and status 0; the ID is later passed to
                    // the script builder.
                    f.ID = "-999";
                    f.NAME = file;
                    f.TYPE = "dwg";
                    f.PATH = tsk.PATH_IN;
                    f.PATH_OUT = tsk.PATH_OUT;
                    string status = "0";
                    f.STATUS = int.Parse(status);
                    colF.Add(f);
                }

                if (colF.Count == 0) return false;

                // A message from the list run is rethrown so that the catch below copies it back
                // into sEx, while done keeps the list run's result.
                done = RunARX_ACAD(mutex_id, colF, start_progress, stop_progress, tsk, dis_, delta_pos, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }
                tsk.COUNT_ERRORS = tsk.COUNT_ERRORS + fail;
                tsk.ERRORS = tsk.ERRORS + file_name_fail;
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
            }
            return done;
        }

        /// <summary>
        /// Processes the files in order and returns true only if every processed file succeeded. A
        /// batch ended by a stop request still returns true when all files before the stop
        /// succeeded.
        /// </summary>
        public static bool RunARX_ACAD(string mutex_id, MT_ListTyped<conFile> colFiles, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS
            stop_progress, MT_TaskBatch_AcadApplic task, Dispatcher dis_, int delta_pos, out string sEx)
        {

            sEx = string.Empty;
            bool stop = false;
            bool success = true;

            int count_errors = 0;
            string errors = string.Empty;
            int count_correct = 0;

            try
            {
                if (colFiles == null) return false;
                if (colFiles.Count == 0) return false;

                ProgressBallon ballon = null;
                // dis_.Invoke runs synchronously on the UI thread, so ballon is assigned before
                // the loop reads it. The maximum passed is the last index: 10 files give 9,
                // matching StepAction(0) to StepAction(9).
                dis_.Invoke(new Action(() =>
                {
                    ballon = start_progress(colFiles.Count - 1, task.NAME, task.PATH_IN, task.Image, delta_pos);
                }));

                for (int i = 0; i < colFiles.Count; i++)
                {
                    // Without Init.IsAllow() the file at index DEMO_PROCESS_FILE - 1 is only
                    // polled for stop and then skipped: it is not run or counted, and the balloon
                    // is not stepped.
                    if (!Init.IsAllow())
                    {
                        if (i == Init.DEMO_PROCESS_FILE - 1)
                        {
                            ballon.Dispatcher.Invoke(new Action(() =>
                            {
                                stop = stop_progress(ballon);
                            }));
                            continue;
                        }
                    }
                    // Stop is polled before each file, so a stop request ends the batch before the
                    // next file starts and does not cut short the current one.
                    dis_.Invoke(new Action(() =>
                    {
                        stop = stop_progress(ballon);
                    }));
                    if (stop) break;
                    
                    // Every file reuses the same mutex_id, and so the same batch-file name. A
                    // non-empty sEx aborts the whole batch, and the throw skips the count updates
                    // below.
                    bool done = RunARX_ACAD(mutex_id, colFiles[i], task.COMMAND, task.PATH_APPLICATION, task.ID, task.SHOW_CONSOLE, out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                    
                    if (!done)
                    {
                        ballon.Dispatcher.Invoke(new Action(() =>
                        {
                            ballon.StepAction(i);
                        }));
                        // Failed names are appended with a trailing semicolon, so two failures add
                        // "a;b;" to the task's ERRORS.
                        count_errors++;
                        errors += colFiles[i].NAME + ";";
                        success = false;
                    }
                    else
                    {
                        count_correct++;
                    }
                    ballon.Dispatcher.Invoke(new Action(() =>
                    {
                        ballon.StepAction(i);
                    }));
                }

                // COUNT_ERRORS and ERRORS accumulate across runs, while COUNT_CORRECT is replaced
                // with this run's count.
                task.COUNT_ERRORS = task.COUNT_ERRORS + count_errors;
                task.ERRORS = task.ERRORS + errors;
                task.COUNT_CORRECT = count_correct;
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns true as soon as one attempt reports success. It returns false after three failed
        /// attempts, when a stop is set between attempts, or on any error, with the message in sEx.
        /// </summary>
        public static bool RunARX_ACAD(string mutex_id, conFile file, string command, string app_path, string task_name, bool show, out string sEx)
        {
            sEx = string.Empty;
            bool result = false;
            try
            {
                // A missing drawing is an error rather than a plain failure: its message reaches
                // sEx and makes the list overload abort the whole batch.
                if (!System.IO.File.Exists(file.FULL_PATH_DWG)) 
                {
                    throw new ArgumentException(file.FULL_PATH_DWG + "- does not exist on driver");
                }

                // The batch-file name comes from mutex_id, so runs with different mutex ids write
                // separate files.
                string bat_name = mutex_id + ".bat";


                AcadScriptRunner acad = new AcadScriptRunner();
                AcadSqriptCreater creater = new AcadSqriptCreater();

                string tr_mut = Resource.MT_ARX_COM;

                string script = creater.CreateSCRrunARX(file.FULL_PATH_DWG, file.ID, command, app_path, task_name, tr_mut, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }
                // Each path handed to RunAcadScript is wrapped in double quotes, here and below,
                // as a batch command line needs for paths that contain spaces.
                script = "\"" + script + "\""; 

                // config acad run
                string exe = "\"" + Init.ACAD_CONSOLE + "\"";
                string data = "\"" + file.FULL_PATH_DWG + "\"";


                result = acad.RunAcadScript(bat_name, exe, data, script, show, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }
                // A second attempt runs only if the first returned false and
                // Main.MT_MULTI_TASKS.is_stop is not set. This allows at most three launches per
                // file, and a stop request prevents any further retry.
                if (!result && !Main.MT_MULTI_TASKS.is_stop)
                {
                    result = acad.RunAcadScript(bat_name, exe, data, script, show, out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                }
                // Third and last attempt, under the same two conditions.
                if (!result && !Main.MT_MULTI_TASKS.is_stop)
                {
                    result = acad.RunAcadScript(bat_name, exe, data, script, show, out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                }
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
            }
            return result;
        }

    }
}
