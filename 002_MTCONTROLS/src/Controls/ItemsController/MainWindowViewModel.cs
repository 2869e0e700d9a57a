using System;
using System.ComponentModel;
using System.Windows.Data;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.XML;

namespace MT_CONTROLS.Controls.ItemsController
{
    /// <summary>
    /// The task list that the window, the task grid and the editors bind to, read anew from the
    /// task files each time one is created.
    /// </summary>
    public class MainWindowViewModel
    {
        private ICollectionView tasks;

        /// <summary>
        /// Reads all tasks through ManXml, which also fills the name lists of the auto-complete
        /// boxes. A read error comes back in sErr, with the tasks read before it.
        /// </summary>
        public MainWindowViewModel(ref string sErr)
        {
            ManXml xml = new ManXml();
            MT_ListTyped<MT_TaskBatch> list = xml.ReadTasksXML(out sErr);
            tasks = new ListCollectionView(list);
        }

        /// <summary>
        /// A view over the MT_ListTyped&lt;MT_TaskBatch&gt; read, which is its SourceCollection.
        /// </summary>
        public ICollectionView Tasks
        {
            get { return tasks; }
        }

        /// <summary>
        /// The first task with that name, compared ignoring case as the search box suggests it,
        /// or null when there is none.
        /// </summary>
        public MT_TaskBatch FindTask(string name, ref string sErr)
        {
            MT_TaskBatch task = null;
            try
            {
                foreach (MT_TaskBatch item in tasks.SourceCollection)
                {
                    if (string.Equals(item.NAME, name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        task = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
            return task;
        }
    }
}
