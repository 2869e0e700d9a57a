/*
 * Copies every file in a task's input folder that passes FILE_FILTER and the demo limit into its
 * output folder, replacing files of the same name. Through_Folder gathers the qualifying names
 * into conFile entries and passes them to CopyFiles. CopyFiles shows a progress balloon on the UI
 * thread, polls stop_progress before each file, and writes error and success counts onto the task.
 * A single failed copy is counted and the batch goes on, and any error message comes back in sEx.
 */
using System;
using System.Collections.Generic;
using TASK_MANAGER.MT_Features;
using TASK_MANAGER.Initialization;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TASK_MANAGER.Business_Logic.Tasks.FILESYSTEM
{
    public class COPY_FILES_TASK
    {
        /// <summary>
        /// Returns false without a message when PATH_IN is empty or missing, or when no file
        /// qualifies; otherwise it returns CopyFiles' result, and any message is rethrown and
        /// caught back into sEx.
        /// </summary>
        public static bool Through_Folder(MT_TaskBatch_CopyFiles tsk, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS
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

                // Only the folder's top level is listed, so subfolders and their files are not
                // copied.
                string[] Files = System.IO.Directory.GetFiles(tsk.PATH_IN);
                if (Files == null) return done;

                MT_ListTyped<TASK_MANAGER.MT_Features.conFile> colF = null;
                colF = new MT_ListTyped<conFile>();

                int count_pass_demo = 0;
                foreach (string path in Files)
                {
                    // Any extension qualifies and NAME keeps it, because CopyFiles rebuilds the
                    // source path from PATH_IN and NAME.
                    string file = System.IO.Path.GetFileName(path);
                    if (!Util.FileNameIncluded(file, tsk.FILE_FILTER))
                    {
                        continue;
                    }
                    count_pass_demo++;

                    // Without Init.IsAllow() only the first DEMO_PROCESS_FILE - 1 qualifying files
                    // are kept; later ones are skipped while the scan continues.
                    if (!Init.IsAllow())
                    {
                        if (count_pass_demo > Init.DEMO_PROCESS_FILE - 1)
                        {
                            continue;
                        }
                    }

                    conFile f = new conFile();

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

                done = CopyFiles(mutex_id, colF, start_progress, stop_progress, tsk, dis_, delta_pos, out sEx);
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
        /// Returns true only if every attempted copy succeeded. A stop request ends the loop early
        /// without making the result false.
        /// </summary>
        public static bool CopyFiles(string mutex_id, MT_ListTyped<conFile> colFiles, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS
            stop_progress, MT_TaskBatch_CopyFiles task, Dispatcher dis_, int delta_pos, out string sEx)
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
                // Invoke blocks until the balloon exists, so the loop can use it. The balloon
                // shows PATH_OUT, and its maximum is the last index, so 3 files give 2.
                dis_.Invoke(new Action(() =>
                 {
                     ballon = start_progress(colFiles.Count - 1, task.NAME, task.PATH_OUT, task.Image, delta_pos);
                 }));

                for (int i = 0; i < colFiles.Count; i++)
                {
                    // Without Init.IsAllow() the file at index DEMO_PROCESS_FILE - 1 is only
                    // polled for stop and then skipped, uncopied and uncounted.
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
                    // A stop leaves later files uncopied, but the counts gathered so far are still
                    // written to the task after the loop.
                    dis_.Invoke(new Action(() =>
                     {
                         stop = stop_progress(ballon);
                     }));
                    if (stop) break;

                    // The source is PATH_IN plus NAME and the destination is PATH_OUT plus the
                    // same name; CopyTo with true replaces an existing destination file.
                    System.IO.FileInfo old_file = new System.IO.FileInfo(System.IO.Path.Combine(task.PATH_IN, colFiles[i].NAME));
                    string new_dir = System.IO.Path.Combine(task.PATH_OUT, old_file.Name);
                    // A file that fails to copy is counted as an error, and the batch goes on.
                    try
                    {
                        old_file.CopyTo(new_dir, true);

                        count_correct++;
                    }
                    catch (Exception)
                    {
                        count_errors++;
                        errors += colFiles[i].NAME + ";";
                        success = false;
                    }
                    

                    // The balloon is stepped once for each attempted file, whether the copy worked
                    // or not.
                    ballon.Dispatcher.Invoke(new Action(() =>
                     {
                         ballon.StepAction(i);
                     }));
                }

                // The error count and names add to the task's totals, while COUNT_CORRECT is
                // replaced with this run's count.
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
    }
}
