/*
 * Builds the fixed three-level catalogue of task kinds for the UI: a sector holds main groups, and
 * each main group holds task groups. All levels use ObservableCollections, so bound views see
 * additions. GetAll returns one "All Tasks" sector with a drawing group of three entries and a
 * file-system group with one.
 */
using System;
using System.Collections.ObjectModel;

namespace TASK_MANAGER.Business_Logic.Tasks
{
    public class MainTaskSector 
    {
        private string _name = "";
        private ObservableCollection<MainTaskGroup> _task_group = null;

        public MainTaskSector() { }

        public MainTaskSector(string name, ObservableCollection<MainTaskGroup> group)
        {
            _name = name;
            _task_group = group;
        }

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string ImageUrl
        {
            // The icon path comes from the lower-cased name, so "All Tasks" gives "../Images/all
            // tasks.png". Name must not be null, or ToLower throws.
            get { return "../Images/" + Name.ToLower() + ".png"; }
        }

        public ObservableCollection<MainTaskGroup> TaskGroups
        {
            set { _task_group = value; }
            get 
            {
                // The collection is created on first read, so TaskGroups never returns null and
                // GetAll can add to it at once.
                if (_task_group == null) _task_group = new ObservableCollection<MainTaskGroup>();
                return _task_group; 
            }
        }

        // get sector
        public static ObservableCollection<MainTaskSector> GetAll()
        {
            ObservableCollection<MainTaskSector> all = new ObservableCollection<MainTaskSector>();

            MainTaskSector sAll = null;

            //All Tasks
            sAll = new MainTaskSector();
            sAll.Name = "All Tasks";

            // The returned collection holds exactly one sector, and nothing is read from files or
            // settings.
            MainTaskGroup groupACAD = new MainTaskGroup("AutoCAD");
            MainTaskGroup groupFileSystem = new MainTaskGroup("File system");

            groupACAD.TaskGroups.Add(new TaskGroup("Plotting"));
            groupACAD.TaskGroups.Add(new TaskGroup("Run applications"));
            groupACAD.TaskGroups.Add(new TaskGroup("Run scripts"));

            groupFileSystem.TaskGroups.Add(new TaskGroup("Copy files"));

            sAll.TaskGroups.Add(groupACAD);
            sAll.TaskGroups.Add(groupFileSystem);

            all.Add(sAll);

            // add all
            return all;
        }
    }

    public class MainTaskGroup
    {
        public MainTaskGroup() : this("")
        {}
        private ObservableCollection<TaskGroup> _task_group = null;

        public MainTaskGroup(string name)
        {
            Name = name;
        }
        public string Name { get; set; }
        public string Image { get; set; }
        public string ImageUrl
        {
            // "File system" gives "../Images/file system.png"; a null Name makes ToLower throw.
            get { return "../Images/" + Name.ToLower() + ".png"; }
        }

        public ObservableCollection<TaskGroup> TaskGroups
        {
            set { _task_group = value; }
            get
            {
                // The collection is created on first read, so callers can add to it without a null
                // check.
                if (_task_group == null) _task_group = new ObservableCollection<TaskGroup>();
                return _task_group;
            }
        }
    }

    public class TaskGroup
    {
        public TaskGroup()
            : this("")
        { }

        public TaskGroup(string name)
        {
            Name = name;
        }
        public string Name { get; set; }
        public string Image { get; set; }
        public string ImageUrl
        {
            // This level builds its path from Image rather than Name, so with Image unset the path
            // is "../Images/.png".
            get { return "../Images/" + Image + ".png"; }
        }
    }
}
