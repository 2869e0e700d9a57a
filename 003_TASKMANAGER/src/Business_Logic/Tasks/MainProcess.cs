/*
 * Runs one scheduling pass over a list of tasks. MainBatch picks each task whose timer is due, and
 * MakeTask dispatches it by its batch class and TASK_TYPE to the matching folder handler.
 * CheckTime decides whether a task is due and marks it ACTION before it runs. Any error message
 * ends the pass and comes back in sEx. A true result from a handler also ends it, so later tasks
 * wait for a following pass.
 */
using System;
using TASK_MANAGER.Business_Logic.Tasks.ACAD;
using TASK_MANAGER.Business_Logic.Tasks.FILESYSTEM;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MainProcess
    {
        /// <summary>
        /// Tasks run in list order on the calling thread, and the dispatcher and progress delegates
        /// are passed through to the handlers. An error ends the whole pass rather than skipping
        /// just one task.
        /// </summary>
        public static void MainBatch(string mutex_id, MT_ListTyped<MT_TaskBatch> colTasks, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS stop_progress, Dispatcher dis_, int delta_pos, out string sEx)
        {
            sEx = string.Empty;
            try
            {                
                for (int i = 0; i < colTasks.Count; i++)
                {
                    MT_TaskBatch task = colTasks[i];

                    // Tasks in the ERROR, CANCEL or UNDEFINED state are never checked or run.
                    if (task.TASK_STATE == MT_TASK_STATE.ERROR) continue;
                    if (task.TASK_STATE == MT_TASK_STATE.CANCEL) continue;
                    if (task.TASK_STATE == MT_TASK_STATE.UNDEFINED) continue;

                    // CheckTime sets TASK_STATE to ACTION when the task is due, so the state test
                    // below sees the updated value.
                    bool check = CheckTime(task, out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                    // check if now is appropriate time
                    if (!check) continue;
                    if (task.TASK_STATE == MT_TASK_STATE.WAITING) continue;

                    // The handler's result is read as a stop signal. A handler that returns true,
                    // as the folder handlers do on success, ends this pass; false moves on to the
                    // next task.
                    bool stop = MakeTask(task, start_progress, stop_progress, mutex_id, dis_, delta_pos, out sEx);
                    if (!string.IsNullOrEmpty(sEx))
                    {
                        throw new ArgumentException(sEx);
                    }
                    if (stop) break;
                }
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
            }
        }

        /// <summary>
        /// Returns the handler's result, or false when the class or TASK_TYPE matches no case. Only
        /// the drawing-export branch rethrows sEx itself; for the other branches the message
        /// returns through sEx and MainBatch throws it.
        /// </summary>
        public static bool MakeTask(MT_TaskBatch task, MTD_START_PROGRESS start_progress, MTD_STOP_PROGRESS stop_progress, string mutex_id, Dispatcher dis_, int delta_pos, out string sEx)
        {
            sEx = string.Empty;
            bool done = false;
            try
            {
                if (task is MT_TaskBatch_ACAD)
                {
                    MT_TaskBatch_ACAD task_acad = task as MT_TaskBatch_ACAD;
                    {
                        switch (task.TASK_TYPE)
                        {
                            case MT_TASK.DWF_GEO:
                                {
                                    done = DWF_GEO_TASK.Through_Folder(task_acad, start_progress, stop_progress, dis_, mutex_id, delta_pos, out sEx);
                                }
                                break;

                            case MT_TASK.PLT: { done = PLT_TASK.Through_Folder(task_acad, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                            case MT_TASK.PDF: { done = PDF_TASK.Through_Folder(task_acad, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                            case MT_TASK.JPG: { done = JPG_TASK.Through_Folder(task_acad, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                            case MT_TASK.PNG: { done = PNG_TASK.Through_Folder(task_acad, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                        };
                        if (!string.IsNullOrEmpty(sEx))
                        {
                            throw new ArgumentException(sEx);
                        }
                    }
                }
                else if (task is MT_TaskBatch_AcadApplic)
                {
                    MT_TaskBatch_AcadApplic task_app = task as MT_TaskBatch_AcadApplic;
                    {
                        switch (task.TASK_TYPE)
                        {
                            case MT_TASK.LISP: { done = LSP_TASK.Through_Folder(task_app, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                            case MT_TASK.NETDLL: { done = NET_ACAD_TASK.Through_Folder(task_app, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                            case MT_TASK.ARX: { done = ARX_TASK.Through_Folder(task_app, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;
                        };
                    }
                }
                else if (task is MT_TaskBatch_AcadScript)
                {
                    MT_TaskBatch_AcadScript task_app = task as MT_TaskBatch_AcadScript;
                    {
                        switch (task.TASK_TYPE)
                        {
                            case MT_TASK.SCR: { done = SCR_TASK.Through_Folder(task_app, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;

                        };
                    }
                }
                else if (task is MT_TaskBatch_CopyFiles)
                {
                    MT_TaskBatch_CopyFiles task_app = task as MT_TaskBatch_CopyFiles;
                    {
                        switch (task.TASK_TYPE)
                        {
                            case MT_TASK.COPY_FILES: { done = COPY_FILES_TASK.Through_Folder(task_app, start_progress, stop_progress, dis_, delta_pos, mutex_id, out sEx); } break;

                        };
                    }
                }
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
            }
            return done;
        }

        //simple check - exist path
        private static void CheckTask(MT_TaskBatch tsk)
        {
            // Either missing folder sets ERROR. A state is never set back from ERROR here.
            MT_TASK_STATE state_error = MT_TASK_STATE.ERROR;
            if (!System.IO.Directory.Exists(tsk.PATH_IN))
            {
                tsk.TASK_STATE = state_error;
            }
            if (!System.IO.Directory.Exists(tsk.PATH_OUT))
            {
                tsk.TASK_STATE = state_error;
            }
        }

        /// <summary>
        /// Returns false and leaves the state alone when TIMER_ON is off. Otherwise the task is due
        /// once now is at or past NEXT_TIME_ACTION: with 10:00 set, a call at 09:59 returns false,
        /// and one at 10:00:05 returns true and sets ACTION. NEXT_TIME_ACTION is not advanced here.
        /// </summary>
        private static bool CheckTime(MT_TaskBatch tsk, out string sErr)
        {
            sErr = string.Empty;
            bool is_time = false;
            try
            {
                if (!tsk.TIMER_ON) return is_time;

                // compare this time to time of next action
                DateTime now = DateTime.Now;
                DateTime next_time_action = tsk.NEXT_TIME_ACTION;

                // DateTime.Compare compares ticks and ignores Kind, so NEXT_TIME_ACTION must be in
                // the same local time as DateTime.Now.
                int comp = System.DateTime.Compare(now, next_time_action);
                if (comp < 0) { is_time = false; return is_time; }
                if (comp == 0) { tsk.TASK_STATE = MT_TASK_STATE.ACTION; is_time = true; return is_time; }
                else
                {
                    tsk.TASK_STATE = MT_TASK_STATE.ACTION;
                    is_time = true; return is_time;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
            return is_time;
        }
    }
}
