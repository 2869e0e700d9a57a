/*
 * Holds the data every task shares and nothing else. Each public property reads and writes its own
 * private field with no check, so any value, null text included, is kept as given. Only TIMER_ON
 * gets a start value, true. Other fields start at their defaults: null strings, zero counts, false
 * flags, DateTime.MinValue and each enum's zero value. The subclasses for plotting, applications,
 * scripts and copying add the settings of their kind.
 */
using System;

namespace TASK_MANAGER
{
    /// <summary>
    /// What every task carries: its identity, folders, schedule, state and the results of its
    /// last runs. The four task kinds add their own settings.
    /// </summary>
    public class MT_TaskBatch
    {
        /// <summary>
        /// Tests fill ID with a new Guid string and look tasks up by it, while FindTask matches on
        /// NAME, ignoring case.
        /// </summary>
        private string id;
        private string name;
        private MT_TASK task_type;
        private string path_in;
        private string path_out;
        /// <summary>
        /// Keeps milliseconds, and the task files must keep them too for a saved task to compare
        /// equal when read back.
        /// </summary>
        private DateTime next_time_action;
        private MT_TASK_STATE task_state;
        private bool daily;
        /// <summary>
        /// DAILY and WEEKLY are separate flags, and nothing here stops both being true.
        /// </summary>
        private bool weekly;
        private string description;
        /// <summary>
        /// Comma-separated names or prefixes ending in *, read by Util.FileNameIncluded; an empty
        /// filter includes every drawing.
        /// </summary>
        private string file_filter;
        private MT_TASK_GROOP task_group;
        /// <summary>
        /// This class never changes the run counts and error text; they stay at zero and null until
        /// set from outside.
        /// </summary>
        private int count_errors;
        private string errors;
        private int count_correct;
        private bool timer_on;

        public MT_TaskBatch()
        {
            // Every task carries a run time, so it is checked against the clock unless switched off.
            timer_on = true;
        }

        public string ID
        {
            set { id = value; }
            get { return id; }
        }

        public string NAME
        {
            set { name = value; }
            get { return name; }
        }

        public MT_TASK TASK_TYPE
        {
            set { task_type = value; }
            get { return task_type; }
        }

        public string PATH_IN
        {
            set { path_in = value; }
            get { return path_in; }
        }

        public string PATH_OUT
        {
            set { path_out = value; }
            get { return path_out; }
        }

        public DateTime NEXT_TIME_ACTION
        {
            set { next_time_action = value; }
            get { return next_time_action; }
        }

        public MT_TASK_STATE TASK_STATE
        {
            set { task_state = value; }
            get { return task_state; }
        }

        public bool DAILY
        {
            set { daily = value; }
            get { return daily; }
        }

        public bool WEEKLY
        {
            set { weekly = value; }
            get { return weekly; }
        }

        public string DESCRIPTION
        {
            set { description = value; }
            get { return description; }
        }

        public string FILE_FILTER
        {
            set { file_filter = value; }
            get { return file_filter; }
        }

        public MT_TASK_GROOP MT_TASK_GROUP
        {
            set { task_group = value; }
            get { return task_group; }
        }

        public int COUNT_ERRORS
        {
            set { count_errors = value; }
            get { return count_errors; }
        }

        public string ERRORS
        {
            set { errors = value; }
            get { return errors; }
        }

        public int COUNT_CORRECT
        {
            set { count_correct = value; }
            get { return count_correct; }
        }

        public bool TIMER_ON
        {
            set { timer_on = value; }
            get { return timer_on; }
        }
    }
}
