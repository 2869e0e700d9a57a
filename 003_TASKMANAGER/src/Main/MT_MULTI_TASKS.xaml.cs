using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.XPath;
using System.Threading;

using TASK_MANAGER.Initialization;
using TASK_MANAGER.melvavex;

namespace TASK_MANAGER.Main
{
    /// <summary>
    /// Static scheduler shared by scheduled and one-off runs. One background thread polls the task
    /// list and starts each due task on its own thread. All state is static, so both paths see the
    /// same flags, dispatcher and callback.
    /// </summary>
    public class MT_MULTI_TASKS : Application
    {

        public static bool is_stop = false;
        public static bool is_running = false;

        private static MT_ListTyped<MT_TaskBatch> colTasks;
        private static Thread MainThread = null;
        private static Thread[] TasksThreads = null;
        private static Dispatcher dis;
        private static MTD_TASK_STATE task_state;

        /// <summary>
        /// Delay in ms handed to each progress balloon so balloons from parallel tasks open at
        /// different moments. It grows by 100 per task and drops back once past 500.
        /// </summary>
        private static int delta_progress = 20;

        /// <summary>Обработка по расписаниию</summary>
        public static void Main_Proccess(MT_ListTyped<MT_TaskBatch> colTasks_, Dispatcher dis_, MTD_TASK_STATE task_state_, out string sExc)
        {
            // Returns at once and never waits for tasks. A new main thread starts only when none
            // exists or the last one has stopped. Otherwise the call only replaces the list,
            // dispatcher and callback the running thread reads.
            sExc = string.Empty;

            try
            {
                // Проверить валидность лицензии
                if (melvavex.Permit.validateLicenseFile(0, null))
                {
                    Initialization.Init.stam = 9;

                }

                // если нет задач - на выход
                if (colTasks_ == null)
                {
                    // A null or empty list returns without starting anything and clears is_stop.
                    is_stop = false;
                    return;
                }
                if (colTasks_.Count == 0)
                {
                    is_stop = false;
                    return;
                }

                // Подготовить данные
                colTasks = colTasks_;
                // Assigned before the start check, so a running main thread uses the new values on
                // its next pass.
                dis = dis_;
                task_state = task_state_;

                // Старт если процесс не занят
                if (!is_stop && MainThread == null)
                {
                    MainThread = new Thread(MainThreadMethod);
                    MainThread.IsBackground = true;
                    MainThread.Start();
                }
                else if (!is_stop && MainThread.ThreadState == ThreadState.Stopped)
                {
                    // A finished Thread cannot be started again, so a new one replaces it.
                    MainThread = new Thread(MainThreadMethod);
                    MainThread.IsBackground = true;
                    MainThread.Start();
                }
            }
            catch (Exception exc)
            {
                sExc = exc.Message;
            }
        }
        #region Основной процесс обработки
        /// <summary>
        /// Polls the list in an endless loop until is_stop is seen after a pass. Without a licence
        /// only the first DEMO_PROCESS_TASK entries are considered, which is indexes 0 to 4 with
        /// the default of 5.
        /// </summary>
        private static void MainThreadMethod()
        {
            string sErr = string.Empty;

            try
            {
                stringCollection files_name = new stringCollection();

                // Запуск
                is_stop = false;

                // Иницализация массива Thread
                if (TasksThreads == null)
                {
                    // Sized from the list held at first start, grown in the loop when a longer
                    // list replaces it, and kept until the stop path clears it. Slot i holds the
                    // thread of task i.
                    TasksThreads = new Thread[colTasks.Count];
                }

                // Запускаем бесконечный процесс проверки
                while (true)
                {
                    // Пометить процесс как "занят"
                    is_running = true;

                    // Выполнять задачи
                    for (int i = 0; i < colTasks.Count; i++)
                    {
                        // Проверить Лимит текущих задач
                        if (!Initialization.Init.IsAllow() && i > Initialization.Init.DEMO_PROCESS_TASK - 1)
                            continue;

                        // Main_Proccess may have handed over a longer list since the array was
                        // sized; it grows and keeps the threads it holds.
                        if (i >= TasksThreads.Length)
                        {
                            Array.Resize(ref TasksThreads, colTasks.Count);
                        }

                        // Проверить НЕ ЗАНЯТ ли ПОТОК
                        if (TasksThreads[i] != null && TasksThreads[i].ThreadState == ThreadState.Running)
                        {
                            // A task whose thread still reports Running is not started again.
                            continue;
                        }

                        MT_TaskBatch task = colTasks[i];

                        // Задача НЕ выполняется если статус CANCEL
                        if (task.TASK_STATE == MT_TASK_STATE.CANCEL)
                        {
                            continue;
                        }
                        // Like CANCEL, UNDEFINED tasks are never scheduled.
                        if (task.TASK_STATE == MT_TASK_STATE.UNDEFINED)
                        {
                            continue;
                        }

                        // Проверить время выполнения
                        bool is_now = is_TimeToStart(task);

                        // Запуск потока на выполнение
                        if (is_now)
                        {
                            // is_TimeToStart has already pushed a due task a day ahead. Status 0
                            // marks a scheduled run, so MakeTask shows no result message and
                            // leaves is_running set.
                            TasksThreads[i] = new Thread(() => MakeTask(task, i, 0));
                            TasksThreads[i].SetApartmentState(ApartmentState.MTA);
                            TasksThreads[i].Start();

                            // Сменить значек|статус задачи
                            task.TASK_STATE = MT_TASK_STATE.ACTION;
                            // Invoke is synchronous, so the loop waits for the UI callback. It
                            // then sleeps TASK_START_TIMEOUT seconds before the next task; 0 means
                            // no pause.
                            dis.Invoke(new Action(() => { task_state(task, 0); }));

                            // Задержка старта потоков
                            Thread.Sleep(Init.TASK_START_TIMEOUT * 1000);
                        }
                    }

                    // Проверить необходимость завершения рабочего процесса
                    if (is_stop)
                    {
                        // Сбросить состояние процесса "занят"
                        is_running = false;

                        // Завершить задачи
                        if (TasksThreads != null)
                        {
                            // Spins until no task thread reports Running, then releases the array.
                            while (true)
                            {
                                bool is_run_thread_end = true;

                                for (int i = 0; i < TasksThreads.Length; i++)
                                {
                                    if (TasksThreads[i] == null)
                                    {
                                        continue;
                                    }

                                    if (TasksThreads[i].ThreadState == ThreadState.Running)
                                    {
                                        is_run_thread_end = false;
                                    }
                                }

                                if (is_run_thread_end)
                                {
                                    break;
                                }
                            }

                            // Cleared so the next main thread sizes the array from the list it is
                            // given then.
                            TasksThreads = null;

                            // Прервать рабочий процесс
                            // The field is cleared before this thread aborts itself, as nothing
                            // after the abort runs; the next Main_Proccess call then starts anew.
                            Thread main_thread = MainThread;
                            MainThread = null;
                            main_thread.Abort();

                            // Принудительно выгрузить мусор
                            GC.Collect();
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }

                        // Сбросить переменную остановки процесса (чтобы случайно повторно не отменить процесс выполнения массовых задач)
                        is_stop = false;

                        MessageBox.Show(Application.Current.MainWindow, "Processing stopped...", Init.LICENSE_TITLE);
                        break;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Reached when the stop path aborts this thread itself. The message goes through
                // the dispatcher because this is not the UI thread.
                if (dis != null)
                {
                    dis.Invoke(new Action(() => { MessageBox.Show(Application.Current.MainWindow, "Processing stopped...", Init.LICENSE_TITLE); }));
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                // Сбросить состояние процесса "занят"
                is_running = false;
                // Cleared on every exit, including an abort, so the next Main_Proccess call can
                // start a fresh main thread.
                is_stop = false;
            }
        }

        /// <summary>
        /// Status 1 marks a one-off run from MakeTaskSingle and 0 a scheduled run. Only status 1
        /// clears is_running and shows a result message. An exception marks the task as ERROR,
        /// clears is_running for status 1 and is shown to the user.
        /// </summary>
        private static void MakeTask(MT_TaskBatch task, int i, int status)
        {
            string sErr = string.Empty;

            try
            {
                // если из сэнсора - то выход
                if (is_stop) return;

                // Подготовить обработчик: Progress, STOP
                MTD_START_PROGRESS _MTD_START_PROGRESS = new MTD_START_PROGRESS(StartProgress);
                MTD_STOP_PROGRESS _MTD_STOP_PROGRESS = new MTD_STOP_PROGRESS(StopProgress);


                // задержка между запусками прогресс бара на разных потоках
                if (delta_progress > 500)
                {
                    // Values handed out in turn: 120, 220, 320, 420, 520, then 120 again.
                    delta_progress = 20;
                }
                delta_progress += 100;


                // Сделать задачу
                bool is_complete = TASK_MANAGER.Business_Logic.Tasks.MainProcess.MakeTask(task, _MTD_START_PROGRESS, _MTD_STOP_PROGRESS, task.ID.ToString() + "_MT_TASK", dis,
                                                                                                          delta_progress,
                                                                                                          out sErr);

                // Сменить значек|статус задачи
                if (task_state != null)
                {
                    // Without a registered callback the state is not changed and the UI is not
                    // told.
                    if (is_complete)
                    {
                        task.TASK_STATE = MT_TASK_STATE.WAITING;
                    }
                    else
                    {
                        task.TASK_STATE = MT_TASK_STATE.ERROR;
                    }

                    // These resets run on the UI thread inside the same call that reports the new
                    // state.
                    dis.Invoke(new Action(() => {
                                                if (status == 1)
                                                {
                                                    is_running = false;
                                                    delta_progress = 20;
                                                }
                                                task_state(task, status);
                                            }));
                }

                // Оповестить Пользователя, если задача закончена и не завершена является ПЕРВИЧНОЙ => (action == true)
                if (is_complete && status == 1)
                {
                    // Result messages only for one-off runs.
                    MessageBox.Show("The task successfully finished...", Init.LICENSE_TITLE);
                }
                else if (!is_complete && status == 1)
                {
                    MessageBox.Show("The task has not finished... ", Init.LICENSE_TITLE);
                }
            }
            catch (Exception exc)
            {
                task.TASK_STATE = MT_TASK_STATE.ERROR;
                if (status == 1)
                {
                    is_running = false;
                }
                MessageBox.Show(exc.Message, Init.LICENSE_TITLE);
            }
        }

        /// <summary>Выполнить одну задачу</summary>
        public static void MakeTaskSingle(MT_TaskBatch task, Dispatcher dis_, MTD_TASK_STATE task_state_, int i, out string sExc)
        {
            // Runs one task at once, whatever its schedule. Its thread is not kept in
            // TasksThreads, so the scheduler's stop wait does not cover it.
            sExc = string.Empty;

            try
            {
                // Проверить валидность лицензии
                if (melvavex.Permit.validateLicenseFile(0, null))
                {
                    Initialization.Init.stam = 9;

                }

                // Подготовить данные
                dis = dis_;
                task_state = task_state_;

                // Выполнение
                is_running = true;
                is_stop = false;


                Thread TasksThreads;
                // Status 1 makes MakeTask clear is_running when done, which lets StopProgress
                // close the balloon.
                TasksThreads = new Thread(() => MakeTask(task, i, 1));
                TasksThreads.SetApartmentState(ApartmentState.MTA);
                TasksThreads.Start();


                // Сменить значек|статус задачи
                task.TASK_STATE = MT_TASK_STATE.ACTION;
                dis.Invoke(new Action(() => { task_state(task, 1); }));

                GC.Collect();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Init.LICENSE_TITLE);
            }
        }
        #endregion

        /// <summary>Проверка иннтервала выполнения для задачи</summary>
        private static bool is_TimeToStart(MT_TaskBatch task)
        {
            bool r = false;

            if (task.NEXT_TIME_ACTION <= DateTime.Now)
            {
                // True at most once per due time: a due task is moved to 24 hours from now.
                r = true;

                // Разовое выполнение - отменить выполнение
                task.NEXT_TIME_ACTION = DateTime.Now.AddDays(1);
            }

            return r;
        }


        /// <summary>Обработчик - Прогресс бар</summary>
        public static ProgressBallon StartProgress(int count, string task_name, string path_out, string image, int delta)
        {
            // A new tray icon is created for each balloon. delta, the staggered delay from
            // MakeTask, is not used: the tray library's balloon takes no delay.
            ProgressBallon r = null;

            // Запуск
            r = new ProgressBallon();
            r.BalloonText = "Custom Balloon";
            H.NotifyIcon.TaskbarIcon trayIcon = new H.NotifyIcon.TaskbarIcon();
            trayIcon.ShowCustomBalloon(r, System.Windows.Controls.Primitives.PopupAnimation.Slide, 50000000);

            // Инициализация
            r.InitProgress(count, task_name, path_out, image);

            // end
            return r;
        }

        /// <summary>Обработчик - Остановка ДИАЛОГОВОГО выполнения</summary>
        public static bool StopProgress(ProgressBallon balloon)
        {
            // Returns true, after closing the balloon, only when no run is marked as in progress.
            // When a stop is requested during a run, it closes the balloon and clears is_running
            // but still returns false.
            bool r = false;

            // При ДИАЛОГОВОМ выполнении
            if (!is_running)
            {
                balloon.CloseBallon();
                r = true;
            }

            // При ФОНОВОМ выполнении и нажатии кнопки СТОП
            if (is_stop && is_running)
            {
                if (balloon != null)
                {
                    balloon.CloseBallon();
                    is_running = false;
                }
            }

            // end
            return r;
        }
    }
}
