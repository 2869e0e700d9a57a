/*
 * Exports the DWG drawings in a task's input folder to PLT plot files through the ACAD console,
 * one drawing per run. Through_Folder picks the .dwg files that pass FILE_FILTER and the demo
 * limit and wraps each one in a conFile. The collection PlotPLT shows a progress balloon through
 * the dispatcher and plots each entry in order. For each drawing, the single-file PlotPLT builds a
 * script from the mt_plt template and runs it with AcadScriptRunner, with up to three attempts.
 * Failures travel upward as text in sEx, and per-file failures are added to the task's error
 * fields.
 */
#region usings
using SCRIPT_CREATER_TOOL;
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.MT_Features;
 
#endregion

namespace TASK_MANAGER.Business_Logic.Tasks.ACAD
{
    public class PLT_TASK
    {
        #region Through_folder
        /// <summary>
        /// The returned value is the collection PlotPLT's result: true only if all queued drawings
        /// plotted. It is false with no message when PATH_IN is empty or absent or nothing
        /// qualifies, and false with sEx set when an exception is caught.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_ACAD tsk, MTD_START_PROGRESS start_progress,
                 MTD_STOP_PROGRESS stop_progress, Dispatcher dis_, int delta_pos,
                 string mutex_id,out string sEx)
        {
            bool stop = false;
            //---------------------------------------------- 
            int count_errors = 0;
            sEx = string.Empty;
            string errors = string.Empty;
            //------------------
            try
            {
                //------------------------------------
                if (string.IsNullOrEmpty(tsk.PATH_IN)) return stop;
                if (!Directory.Exists(tsk.PATH_IN)) return stop;

                // Only files directly inside PATH_IN are returned; subfolders are not searched.
                string[] Files = System.IO.Directory.GetFiles(tsk.PATH_IN);
                if (Files == null) return stop;
                //-------------------------------
                MT_ListTyped<conFile> colFiles = null; colFiles = new MT_ListTyped<conFile>();
                int file_count_for_export = 0;
                foreach (string path_file in Files)
                {
                    //------- Определить расширение
                    if (System.IO.Path.GetExtension(path_file).ToLower() != ".dwg")
                    {
                        // The extension is compared after ToLower, so .DWG and .dwg are treated
                        // alike and other types are ignored.
                        continue;
                    }

                    //------- Определить имя файла
                    string file_name_without_ext = System.IO.Path.GetFileNameWithoutExtension(path_file);

                    //------- Фильтр по имени файла
                    if (!Util.FileNameIncluded(file_name_without_ext, tsk.FILE_FILTER))
                    {
                        // The filter sees the name without .dwg, so a drawing floor2.dwg is tested
                        // as floor2.
                        continue;
                    }

                    // The counter rises for each drawing that survived both tests, and the demo
                    // check reads it right after.
                    file_count_for_export = file_count_for_export + 1;
                    //--- в демо версии можно обработать ограниченное колличество файлов
                    if (!Init.IsAllow())
                    {
                        // When Init.IsAllow() is false, drawings past DEMO_PROCESS_FILE - 1 are
                        // not queued. With DEMO_PROCESS_FILE = 3, the first two qualifying
                        // drawings are kept.
                        if (file_count_for_export > Init.DEMO_PROCESS_FILE - 1)
                        {
                            continue;
                        }
                    }
                    //------- Запись в колекцию на обработку
                    bool isReadOnly = false;
                    if (isReadOnly)
                    {
                        count_errors = count_errors + 1;
                        errors = errors + file_name_without_ext + ";";

                    }
                    else
                    {
                        // Each entry carries the input folder, the output folder and the name
                        // without extension, and TYPE is set to dwg.
                        conFile file = new conFile();
                        file.ID = "-999";
                        file.NAME = file_name_without_ext;
                        file.TYPE = "dwg";
                        file.PATH = tsk.PATH_IN;
                        file.PATH_OUT = tsk.PATH_OUT;
                        string sTATUS_RP = "0";
                        file.STATUS = int.Parse(sTATUS_RP);
                        colFiles.Add(file);
                    }
                }
                //---
                if (colFiles.Count == 0) return false;

                // An error message from plotting is rethrown, so the catch stores it and the
                // counter updates below are skipped.
                stop = PlotPLT(mutex_id, colFiles, start_progress, stop_progress, tsk, dis_, delta_pos,out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }
                // These fields are incremented, not reset, so repeated runs on one task object add
                // up.
                tsk.COUNT_ERRORS = tsk.COUNT_ERRORS + count_errors;
                tsk.ERRORS = tsk.ERRORS + errors;
            }
            catch (Exception ex)
            {
                // The exception text becomes the message returned to the caller.
                sEx = ex.Message;
            }
            return stop;
        }
        #endregion
        #region PlotPLT_Colection
        /// <summary>
        /// Walks colFiles in order and returns false if any drawing fails or an exception is
        /// caught. A null or empty list returns false at once, with no balloon. The walk stops
        /// early when stop_progress reports a stop or a drawing returns an error message.
        /// </summary>
        public static bool PlotPLT(string mutex_id, MT_ListTyped<conFile> colFiles
            , MTD_START_PROGRESS start_progress
                , MTD_STOP_PROGRESS stop_progress
                , MT_TaskBatch_ACAD task
                , Dispatcher dis_, int delta_pos
            , out string sEx)
        {
            //-----------------------
            sEx = string.Empty;
            bool stop = false;
            bool resultAll = true;
            int count_err = 0;
            string file_errors = string.Empty;
            int count_correct = 0;
            //--------------------------
            try
            {
                if (colFiles == null) return stop;
                if (colFiles.Count == 0) return stop;

                ProgressBallon progress = null;

                // This Invoke blocks until start_progress has run, so progress is ready for the
                // loop. The count passed is Count - 1, the last zero-based index given to
                // StepAction.
                dis_.Invoke((Action)(() => { progress = start_progress(colFiles.Count - 1, task.NAME, task.PATH_OUT, task.Image, delta_pos); }));
                for (int i = 0; i < colFiles.Count; i++)
                {
                    if (Init.IsAllow() == false)
                    {
                        // When Init.IsAllow() is false, index DEMO_PROCESS_FILE - 1 is not
                        // plotted; the stop callback runs and the loop continues.
                        if (i == Init.DEMO_PROCESS_FILE - 1)
                        {
                            progress.Dispatcher.Invoke((Action)(() => { stop = stop_progress(progress); }));
                            continue;

                        }
                    }
                    // Each pass first asks stop_progress, on the dispatcher's thread, whether to
                    // stop; true breaks out, leaving later drawings unplotted and uncounted.
                    dis_.Invoke((Action)(() => { stop = stop_progress(progress); }));
                        if (stop)
                    {
                        break;
                    }

                    // The task's page setup, layout, plot device and SHOW_CONSOLE flag go to the
                    // single-file call, with task.ID in the task_name slot.
                    bool result = PlotPLT(mutex_id,colFiles[i], task.PAGESETUP, task.LAYOUT, task.ID, task.PLOT_DEVICE, task.SHOW_CONSOLE,out sEx);
                    // A message here ends the whole batch: the catch keeps it, marks the result
                    // false and leaves the counters untouched.
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }

                    // A plain false is a failed drawing, and its name is appended with a
                    // separator, as in x;y; after two failures.
                    if (result == false)
                    {
                        progress.Dispatcher.Invoke((Action)(() => { progress.StepAction(i); }));
                        count_err = count_err + 1;
                        file_errors = file_errors + colFiles[i].NAME + ";";
                        resultAll = false;
                    }
                    else
                    {
                        count_correct = count_correct + 1;
                    }
                    // Because Invoke is synchronous, the lambda sees the current value of i.
                    progress.Dispatcher.Invoke((Action)(() => { progress.StepAction(i); }));

                }

                // Error count and names accumulate across runs; COUNT_CORRECT holds only this
                // run's successes.
                task.COUNT_ERRORS = task.COUNT_ERRORS + count_err;
                task.ERRORS = task.ERRORS + file_errors;
                task.COUNT_CORRECT = count_correct;
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
                resultAll = false;
            }
            return resultAll;
        }
        #endregion
        #region PlotPLT file
        /// <summary>
        /// Plots one drawing to PLT. It checks that the DWG exists, creates a script with
        /// CreateSCRFilePLTRes, and runs the console through the batch file mutex_id + ".bat". It
        /// returns the last run's result, and any failure message is put in sEx.
        /// </summary>
        public static bool PlotPLT(string mutex_id, conFile file, string
          page_setup, string layout, string task_name, string
          device, bool show,out string sEx)
        {
            sEx = string.Empty;
            bool
              result = false;

            try
            {
                if (!File.Exists(file.FULL_PATH_DWG))
                {
                    throw new ArgumentException(file.FULL_PATH_DWG + "- does not exist on driver");
                }
                //---------------------------------
                string command_file_name = mutex_id + ".bat";
                //-----------------------------
                AcadScriptRunner runner = new AcadScriptRunner();

                //------------
                AcadSqriptCreater create_script = new AcadSqriptCreater();
                //--------------
                string templace = Resource.mt_plt;

                // A script-building failure is reported in sEx and rethrown, so the console is
                // never started without a script.
                string path_scr = create_script.CreateSCRFilePLTRes(file.FULL_PATH_DWG, file.ID, file.PATH_OUT,
                  page_setup, layout, task_name, device, templace,out sEx);
                if (!string.IsNullOrEmpty(sEx))
                {
                    throw new ArgumentException(sEx);
                }

                // Script, console and drawing paths are each enclosed in double quotes before the
                // call.
                path_scr = "\"" + path_scr + "\"";
                string path_acad = "\"" + Init.ACAD_CONSOLE + "\"";
                string path_dwg = "\"" + file.FULL_PATH_DWG + "\"";
                //------------------------
                result = runner.RunAcadScript(command_file_name, path_acad,
                  path_dwg, path_scr, show,out sEx);

                if (string.IsNullOrEmpty(sEx) == false)
                {
                    throw new ArgumentException(sEx);
                }

                // A second run happens only when the first returned false and the shared
                // Main.MT_MULTI_TASKS.is_stop flag is still false.
                if (result == false && Main.MT_MULTI_TASKS.is_stop == false)
                {
                    result = runner.RunAcadScript(command_file_name, path_acad,
                    path_dwg, path_scr, show,out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                }

                // This is the third and final attempt. If it is false too, false goes back with an
                // empty sEx and the caller records the drawing as failed.
                if (result == false && Main.MT_MULTI_TASKS.is_stop == false)
                {
                    result = runner.RunAcadScript(command_file_name, path_acad,
                    path_dwg, path_scr, show,out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is returned through sEx, and result keeps its last value.
                sEx = ex.Message;
            }
            return result;

        }
        #endregion
    }
}
