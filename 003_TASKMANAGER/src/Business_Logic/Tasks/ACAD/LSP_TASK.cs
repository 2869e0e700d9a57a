/*
 * Runs a script built from the MT_LISP_COM resource template, carrying the task's COMMAND and
 * PATH_APPLICATION, against every matching .dwg drawing in the input folder of an
 * MT_TaskBatch_AcadApplic task. Through_Folder filters the folder into conFile entries, the list
 * overload of RunLisp loops over them with a progress balloon, and the conFile overload creates
 * and runs the script for one drawing. Failures reported only as false are counted per file. Any
 * exception is caught into sEx and rethrown by each caller, which stops the whole batch.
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
    public class LSP_TASK
    {
        /// <summary>
        /// Returns false with an empty sEx for an empty or missing PATH_IN or when no drawing
        /// matches; otherwise it returns RunLisp's result, which is kept even when a later rethrow
        /// sets sEx.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_AcadApplic tsk, MTD_START_PROGRESS start_progress, 
                                          MTD_STOP_PROGRESS stop_progress, Dispatcher dis_,int delta_pos, string mutex_id, out string sEx)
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

                // GetFiles without a search pattern returns only the files at the top level of
                // PATH_IN.
                var files = Directory.GetFiles(tsk.PATH_IN);
                if (files == null)
                    return result;

                MT_ListTyped<conFile> okFiles = null;
                okFiles = new MT_ListTyped<conFile>();
                var fileCount = 0;

                foreach (var _file in files)
                {
                    // Both ".dwg" and ".DWG" pass because the extension is lowercased first.
                    if (Path.GetExtension(_file).ToLower() != ".dwg")
                        continue;

                    var shortName = Path.GetFileNameWithoutExtension(_file);
                    if (!Util.FileNameIncluded(shortName, tsk.FILE_FILTER))
                        continue;
                    fileCount++;

                    // When Init.IsAllow() is false, drawings after the first DEMO_PROCESS_FILE - 1
                    // matches are skipped; with a limit of 4, three are kept.
                    if (!Init.IsAllow())
                    {
                        if (fileCount > Init.DEMO_PROCESS_FILE - 1)
                            continue;
                    }

                    // Entries start with ID "-999" and STATUS 0; the per-file overload later reads
                    // FULL_PATH_DWG.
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

                // No matches means a false return before any progress balloon is created.
                if (okFiles.Count == 0)
                    return false;

                result = RunLisp(mutex_id, okFiles, start_progress, stop_progress, tsk, dis_, delta_pos,out sEx);

                // Rethrowing hands RunLisp's message to the catch below, which stores it in sEx
                // again.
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
        /// The list overload of RunLisp, chosen by its list argument. It returns false for a null
        /// or empty list or after an exception, and otherwise true only if every processed file
        /// succeeded. COUNT_ERRORS and ERRORS grow; COUNT_CORRECT is replaced.
        /// </summary>
        public static bool RunLisp(string mutex_id, MT_ListTyped<conFile> colFiles, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS stop_progress,
                                      MT_TaskBatch_AcadApplic task, Dispatcher dis_,int delta_pos, out string sEx)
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

                // The balloon is started with PATH_IN, not PATH_OUT. The synchronous Invoke
                // assigns ballon before the loop, and Count - 1 equals the last index given to
                // StepAction.
                dis_.Invoke(() => { ballon = start_progress(colFiles.Count - 1, task.NAME, task.PATH_IN, task.Image,delta_pos); });
                
                for (var i = 0; i < colFiles.Count; i++)
                {
                    // When Init.IsAllow() is false, the file at index DEMO_PROCESS_FILE - 1 gets
                    // only a stop_progress call and is neither run nor counted.
                    if (!Init.IsAllow())
                    {
                        if (i == Init.DEMO_PROCESS_FILE - 1)
                        {
                            ballon.Dispatcher.Invoke(() => { stop = stop_progress(ballon); });
                            continue;
                        }
                    }

                    // A true answer from stop_progress breaks out before the next drawing; totals
                    // for the finished ones are still written.
                    dis_.Invoke(() => { stop = stop_progress(ballon); });

                    if (stop)
                        break;

                    // Calls the conFile overload with the task's COMMAND, PATH_APPLICATION and ID.
                    var isOk = RunLisp(mutex_id, colFiles[i],task.COMMAND, task.PATH_APPLICATION,task.ID, task.SHOW_CONSOLE, out sEx);

                    // A non-empty sEx reaches the catch, so no totals are written for this run and
                    // false is returned.
                    if (!string.IsNullOrEmpty(sEx))
                        throw new ArgumentException(sEx);
                    // A false result is one error; the name with a trailing ";" joins the list, so
                    // A and B failing add "A;B;".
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

                    // Invoke waits for the delegate, so StepAction gets this iteration's i.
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
        /// Per-file overload: verifies the drawing, builds the script from command and app_path,
        /// and runs it through the console. It returns true only on a successful run, and false
        /// with sEx set when anything throws.
        /// </summary>
        public static bool RunLisp(string mutex_id, conFile file, string command, string app_path, string task_name, bool show, out string sEx)
        {
            sEx = string.Empty;

            var result = false;
            try
            {
                if (!File.Exists(file.FULL_PATH_DWG))
                {
                    throw new ArgumentException(file.FULL_PATH_DWG + "- does not exist on driver");
                }

                // The batch file takes its name from mutex_id.
                string BAT_NAME = mutex_id + ".bat";

                AcadScriptRunner SCR_RUNNER = new AcadScriptRunner();
                AcadSqriptCreater SCR_CREATOR = new AcadSqriptCreater();

                string rsc = Resource.MT_LISP_COM;       
                var new_script  = SCR_CREATOR.CreateSCRrunLSP(file.FULL_PATH_DWG, file.ID,command, app_path, task_name, rsc, out sEx);

                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }

                // Each path is quoted so that spaces in it do not split it into several arguments.
                new_script = "\"" + new_script + "\"";

                var console = "\"" + Init.ACAD_CONSOLE + "\"";
                var dwg     = "\"" + file.FULL_PATH_DWG + "\"";

                result = SCR_RUNNER.RunAcadScript(BAT_NAME, console, dwg, new_script, show, out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw  new ArgumentException(sEx);
                }

                // Up to three runs in all. A retry happens only after a false result and while
                // MT_MULTI_TASKS.is_stop is false, and any run that sets sEx ends the attempts
                // through the catch.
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
