/*
 * Stores scheduled batch tasks as XML files in a Tasks folder under the folder returned by
 * Util.CurrentDir, with one file for each task kind (ACAD plot, ACAD application, ACAD script,
 * copy files), and reads and writes a separate system settings file. Each kind has a reader that
 * maps every TASK element to a typed task object, an adder that appends one TASK element, and a
 * remover that deletes TASK elements by ID. Each adder and remover loads the whole file, edits it
 * in memory and saves it back. Each method runs its file work inside a try block and reports a
 * caught exception's message through its out sErr. ReadTasksXML merges the four kinds into one
 * list. The readers also fill static name collections that ReadAcadPlotTasksXML recreates, so it
 * must run before the other readers use colTask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TASK_MANAGER.Business_Logic.Tasks;
using System.Globalization;

namespace TASK_MANAGER.Business_Logic.XML
{
    /// <summary>
    /// Holds no per-instance state. The four static collections are shared by every instance and
    /// every caller, and each holds distinct values gathered while task files are read.
    /// </summary>
    public class ManXml
    {
        /// <summary>
        /// Distinct task names from all four task files, in read order. Each ReadAcadPlotTasksXML
        /// call replaces it with a fresh empty collection, and the other readers only add to it, so
        /// it is null until that call has run once.
        /// </summary>
        public static stringCollection colTask;
        /// <summary>
        /// Distinct PAGESETUP values from the plot task file. Each plot read starts it empty.
        /// </summary>
        public static stringCollection colPagesetup;
        /// <summary>
        /// Each plot read seeds it with Model, Layout1 and Layout2, then adds every LAYOUT value
        /// from the plot file that is not already present.
        /// </summary>
        public static stringCollection colLayout;
        /// <summary>
        /// Each plot read seeds it with ten default plot device names, then adds every distinct
        /// DEVICE value from the plot file.
        /// </summary>
        public static stringCollection colDevice;

        #region TASK_Manager
        /// <summary>
        /// Read from Task XML File
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public MT_ListTyped<MT_TaskBatch> ReadTasksXML(out string sErr)
        {
            // Builds one list from the four task files in a fixed order: plot, application,
            // script, copy files. The plot reader recreates colTask, so calling it first lets the
            // later readers add their names to that same fresh collection.
            sErr = string.Empty;

            var lTasks = new MT_ListTyped<MT_TaskBatch>();

            try
            {
                #region Read AutoCAD Plot Tasks XML File
                
                // The sub-readers report failure through sErr rather than by throwing. Turning a
                // non-empty sErr into an ArgumentException stops the sequence and jumps to the
                // catch, which copies the same message back into sErr. Tasks merged from earlier
                // files stay in lTasks, so the caller gets a partial list plus an error. For
                // example, if the script file is missing, the result holds only the plot and
                // application tasks.
                var acadTaskTasks = ReadAcadPlotTasksXML(out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                //else Mix all AutoCAD Plot Tasks to one list

                if (acadTaskTasks != null)
                {
                    lTasks.AddRange(acadTaskTasks);
                }


                #endregion

                #region Read AutoCAD App Tasks XML File
                // Application tasks follow the plot tasks. A failure here keeps the plot tasks
                // already merged.
                var acadAppTasks = ReadAcadAppTasksXML(out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                //else Mix all AutoCAD App Tasks to one list

                if (acadAppTasks != null)
                {
                    lTasks.AddRange(acadAppTasks);
                }


                #endregion

                #region Read AutoCAD Script Tasks XML File
                // Script tasks come third, after the application tasks.
                var acadScriptTasks = ReadAcadScriptTasksXML(out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                //else Mix all AutoCAD Script Tasks to one list

                if (acadAppTasks != null)
                {
                    lTasks.AddRange(acadScriptTasks);
                }


                #endregion

                #region Read Copy Files Tasks XML File
                // Copy-files tasks are merged last. Their reader reads no CONSOLE element.
                var copyFilesTasks = ReadCopyFilesTasksXML(out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                //else Mix all Copy Files Tasks to one list

                if (copyFilesTasks != null)
                {
                    lTasks.AddRange(copyFilesTasks);
                }


                #endregion


                // On success the full merged list is returned, and sErr is still empty from the
                // last sub-reader.
                return lTasks;
               
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            // This is reached only after a failure. It returns whatever was merged before the
            // failing reader.
            return lTasks;

        }

        /// <summary>
        /// Read from Task XML File
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public MT_ListTyped<MT_TaskBatch_ACAD> ReadAcadPlotTasksXML(out string sErr)
        {
            // Reads every TASK element of MT_TASKS_ACAD_PLOT.xml into plot tasks. As a side effect
            // it rebuilds all four static collections from scratch.
            sErr = string.Empty;
            
            var lTasks = new MT_ListTyped<MT_TaskBatch_ACAD>();

            try
            {
                // The collections are created and seeded before the file is loaded, so they are
                // reset even when loading fails. In that case colTask and colPagesetup stay empty
                // and colLayout and colDevice hold only their defaults.
                colTask = new stringCollection();
                colPagesetup = new stringCollection();
                colLayout = new stringCollection();
                colDevice = new stringCollection();

                // These seeded names come first, so the Contains check below never adds them a
                // second time.
                colLayout.Add("Model");
                colLayout.Add("Layout1");
                colLayout.Add("Layout2");

                // default plot devices
                colDevice.Add("Microsoft Print to PDF");
                colDevice.Add("AutoCAD PDF (General Documentation)");
                colDevice.Add("AutoCAD PDF (High Quality Print)");
                colDevice.Add("AutoCAD PDF (Smallest File)");
                colDevice.Add("AutoCAD PDF (Web and Mobile)");
                colDevice.Add("DWF6 ePlot DETE");
                colDevice.Add("DWF6 ePlot");
                colDevice.Add("DWFx ePlot (XPS Compatible)");
                colDevice.Add("PublishToWeb JPG");
                colDevice.Add("PublishToWeb PNG");


                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_PLOT.xml");          


                // XDocument.Load throws for a missing file or malformed XML. The catch turns that
                // into sErr and the method returns an empty list.
                XDocument xdoc = XDocument.Load(xmlPath);

                // Descendants finds TASK elements at any depth. Every child except CONSOLE is read
                // through .Value, so a TASK missing any of them raises a NullReferenceException.
                // The query is lazy and runs only at ToList below.
                var tasks = from task in xdoc.Descendants("TASK")
                        select new MT_TaskBatch_ACAD()
                        {
                            // TASK_TYPE, STATE and TASK_GROOP hold numbers. When Util.IsNumeric
                            // accepts the text, Enum.Parse converts it, and a number with no named
                            // member still becomes that value. Otherwise the fields default to
                            // UNDEFINED, CANCEL and UNDEFINED. TIME must match yyyy-MM-dd
                            // HH:mm:ss,fff exactly, with a comma before three millisecond digits,
                            // or ParseExact throws FormatException. DAILY, WEEKLY and THREED are
                            // on only for the exact text "1", so "true" or " 1" reads as off.
                            // Has3DDWF gets the int 1 or 0.
                            ID = task.Element("ID").Value.ToString(),
                            NAME = task.Element("NAME").Value.ToString(),
                            PAGESETUP = task.Element("PAGESETUP").Value.ToString(),
                            LAYOUT = task.Element("LAYOUT").Value.ToString(),
                            TASK_TYPE = Util.IsNumeric(task.Element("TASK_TYPE").Value.ToString()) ? (MT_TASK)Enum.Parse(typeof(MT_TASK), task.Element("TASK_TYPE").Value.ToString()) : MT_TASK.UNDEFINED,
                            PATH_IN = task.Element("PATH_IN").Value.ToString(),
                            PATH_OUT = task.Element("PATH_OUT").Value.ToString(),
                            NEXT_TIME_ACTION = DateTime.ParseExact(task.Element("TIME").Value.ToString(), "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture),
                            TASK_STATE = Util.IsNumeric(task.Element("STATE").Value.ToString()) ? (MT_TASK_STATE)Enum.Parse(typeof(MT_TASK_STATE), task.Element("STATE").Value.ToString()) : MT_TASK_STATE.CANCEL,
                            DAILY = task.Element("DAILY").Value.ToString() == "1" ? true : false,
                            WEEKLY = task.Element("WEEKLY").Value.ToString() == "1" ? true : false,
                            Has3DDWF = task.Element("THREED").Value.ToString() == "1" ? 1 : 0,
                            PLOT_DEVICE = task.Element("DEVICE").Value.ToString(),
                            DESCRIPTION = task.Element("DESCRIPTION").Value.ToString(),
                            FILE_FILTER = task.Element("FILTER").Value.ToString(),
                            // A TASK saved before the console flag was stored has no CONSOLE and
                            // reads as off.
                            SHOW_CONSOLE = (string)task.Element("CONSOLE") == "1",
                            MT_TASK_GROUP = Util.IsNumeric(task.Element("TASK_GROOP").Value.ToString()) ? (MT_TASK_GROOP)Enum.Parse(typeof(MT_TASK_GROOP), task.Element("TASK_GROOP").Value.ToString()) : MT_TASK_GROOP.UNDEFINED

                        };


                // ToList builds every task before any is added. One bad TASK, such as a missing
                // child or a malformed TIME, therefore throws here and leaves the result empty
                // rather than partial.
                List<MT_TaskBatch_ACAD> listTasks = tasks.ToList();

                // Copies the tasks in file order and records each new name. The Contains checks
                // keep duplicates out, so two tasks with the same NAME give one colTask entry.
                for (int i = 0; i < listTasks.Count; i++)
                {
                    lTasks.Add(listTasks[i]);
                    

                    //Add to collection Task Name
                    if (!colTask.Contains(listTasks[i].NAME))
                    {
                        colTask.Add(listTasks[i].NAME);
                    }

                    //Add to collection pagesetup Name
                    if (!colPagesetup.Contains(listTasks[i].PAGESETUP))
                    {
                        // Only plot tasks carry PAGESETUP, so this collection reflects the plot
                        // file alone.
                        colPagesetup.Add(listTasks[i].PAGESETUP);
                    }

                    //Add to collection layout Name
                    if (!colLayout.Contains(listTasks[i].LAYOUT))
                    {
                        colLayout.Add(listTasks[i].LAYOUT);
                    }

                    //Add to collection device Name
                    if (!colDevice.Contains(listTasks[i].PLOT_DEVICE))
                    {
                        colDevice.Add(listTasks[i].PLOT_DEVICE);
                    }

                    


                }
                
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            // Returns an empty list on any failure, because adding starts only after every TASK
            // has parsed.
            return lTasks;

        }

        /// <summary>
        /// Appends one TASK element for the given plot task under the first TasksInfo element, then
        /// rewrites the whole file. The ID is not checked against existing entries. Adding the same
        /// task twice stores two TASK elements with that ID, and a later remove deletes both.
        /// </summary>
        public void AdAcadPlotTaskXML(MT_TaskBatch_ACAD task, out string sErr)
        {
            sErr = string.Empty;
            
            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_PLOT.xml");

                // A missing or malformed file throws here. sErr reports it and nothing is written.
                XDocument xdoc = XDocument.Load(xmlPath);

                // First throws InvalidOperationException when the file has no TasksInfo element.
                // The catch reports it and leaves the file unchanged.
                XElement task1 = xdoc.Descendants("TasksInfo").First();


                // This is the same pattern string the readers pass to ParseExact for TIME.
                string dateString_yyyy_mm_dd_hhmmss_mss = @"yyyy-MM-dd HH:mm:ss,fff";
                // Flags are stored as 1 or 0 because the readers treat only the text "1" as set.
                int iDaily = task.DAILY ? 1 : 0;
                int iWeekly = task.WEEKLY ? 1 : 0;
                //Write to xml
                task1.Add(new XElement("TASK",
                                        new XElement("ID", task.ID),
                                        new XElement("TASK_GROOP", (int)task.MT_TASK_GROUP),
                                        new XElement("NAME", task.NAME),
                                        new XElement("PAGESETUP", task.PAGESETUP),
                                        new XElement("LAYOUT", task.LAYOUT),
                                        new XElement("TASK_TYPE", (int)task.TASK_TYPE),
                                        new XElement("PATH_IN", task.PATH_IN),
                                        new XElement("PATH_OUT", task.PATH_OUT),
                                        new XElement("TIME", task.NEXT_TIME_ACTION.ToString(dateString_yyyy_mm_dd_hhmmss_mss)),
                                        new XElement("DAILY", iDaily),
                                        new XElement("WEEKLY", iWeekly),
                                        new XElement("STATE", (int)task.TASK_STATE),
                                        new XElement("THREED", task.Has3DDWF),
                                        new XElement("DEVICE", task.PLOT_DEVICE),
                                        new XElement("DESCRIPTION", task.DESCRIPTION),
                                        new XElement("FILTER", task.FILE_FILTER),
                                        new XElement("CONSOLE", task.SHOW_CONSOLE ? 1 : 0)
                                        
                                        )
                             );


                // Saving overwrites the file with the whole in-memory document, including the new
                // TASK.
                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }

        /// <summary>
        /// Deletes every TASK directly under a TasksInfo element whose ID text equals task.ID
        /// exactly, using an ordinal comparison, then saves. With no match the content is unchanged
        /// but the file is still rewritten. The reader finds TASK at any depth, but this only looks
        /// at children of TasksInfo. A TASK without an ID child makes the lambda throw before
        /// anything is removed, and the file is not saved.
        /// </summary>
        public void RemoveAcadPlotTaskXML(MT_TaskBatch_ACAD task, out string sErr)
        {
            sErr = string.Empty;

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_PLOT.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                xdoc.Descendants("TasksInfo").Elements("TASK")
                        .Where(x => x.Element("ID").Value == task.ID.ToString()).Remove();

                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }
        #endregion

        #region ACAD_APP
        /// <summary>
        /// Read from Task Acad App XML File
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public MT_ListTyped<MT_TaskBatch_AcadApplic> ReadAcadAppTasksXML(out string sErr)
        {
            // Reads every TASK of MT_TASKS_ACAD_APP.xml using the plot reader's rules for the
            // shared fields. It also requires COMMAND and PATH_APPLICATION, while a missing
            // CONSOLE reads as off. It never resets colTask and only adds names to it.
            sErr = string.Empty;

            var lTasks = new MT_ListTyped<MT_TaskBatch_AcadApplic>();

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_APP.xml");

                // A load failure returns an empty list with sErr set.
                XDocument xdoc = XDocument.Load(xmlPath);

                // The query is lazy and runs at ToList. A TASK missing a required child, or with a
                // TIME not in the exact pattern, empties the whole result.
                var tasks = from task in xdoc.Descendants("TASK")
                            select new MT_TaskBatch_AcadApplic()
                            {
                                ID = task.Element("ID").Value.ToString(),
                                NAME = task.Element("NAME").Value.ToString(),
                                TASK_TYPE = Util.IsNumeric(task.Element("TASK_TYPE").Value.ToString()) ? (MT_TASK)Enum.Parse(typeof(MT_TASK), task.Element("TASK_TYPE").Value.ToString()) : MT_TASK.UNDEFINED,
                                PATH_IN = task.Element("PATH_IN").Value.ToString(),
                                PATH_OUT = task.Element("PATH_OUT").Value.ToString(),
                                NEXT_TIME_ACTION = DateTime.ParseExact(task.Element("TIME").Value.ToString(), "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture),
                                TASK_STATE = Util.IsNumeric(task.Element("STATE").Value.ToString()) ? (MT_TASK_STATE)Enum.Parse(typeof(MT_TASK_STATE), task.Element("STATE").Value.ToString()) : MT_TASK_STATE.CANCEL,
                                DAILY = task.Element("DAILY").Value.ToString() == "1" ? true : false,
                                WEEKLY = task.Element("WEEKLY").Value.ToString() == "1" ? true : false,
                                DESCRIPTION = task.Element("DESCRIPTION").Value.ToString(),
                                FILE_FILTER = task.Element("FILTER").Value.ToString(),
                                MT_TASK_GROUP = Util.IsNumeric(task.Element("TASK_GROOP").Value.ToString()) ? (MT_TASK_GROOP)Enum.Parse(typeof(MT_TASK_GROOP), task.Element("TASK_GROOP").Value.ToString()) : MT_TASK_GROOP.UNDEFINED,
                                COMMAND = task.Element("COMMAND").Value.ToString(),
                                PATH_APPLICATION = task.Element("PATH_APPLICATION").Value.ToString(),
                                SHOW_CONSOLE = (string)task.Element("CONSOLE") == "1"

                            };


                List<MT_TaskBatch_AcadApplic> listTasks = tasks.ToList();

                for (int i = 0; i < listTasks.Count; i++)
                {
                    // The task is added before its name is recorded. If ReadAcadPlotTasksXML has
                    // not run, colTask is null and Contains throws. At that point the first task
                    // is already in the returned list and sErr is set.
                    lTasks.Add(listTasks[i]);


                    //Add to collection Task Name
                    if (!colTask.Contains(listTasks[i].NAME))
                    {
                        colTask.Add(listTasks[i].NAME);
                    }



                }

               
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            // Returns the tasks collected before any failure. The list is empty when loading or
            // parsing failed.
            return lTasks;

        }

        /// <summary>
        /// Write To Task Acad App XML File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void AdAcadAppTaskXML(MT_TaskBatch_AcadApplic task, out string sErr)
        {
            // Appends one application TASK under the first TasksInfo element in
            // MT_TASKS_ACAD_APP.xml and rewrites the file. Besides the shared fields it writes
            // COMMAND, PATH_APPLICATION and CONSOLE, so every element the application reader
            // requires is present. As with the plot adder, duplicate IDs are not checked.
            sErr = string.Empty;
            

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_APP.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                // With no TasksInfo element, First throws and the catch leaves the file untouched.
                XElement task1 = xdoc.Descendants("TasksInfo").First();


                // Same TIME pattern and 1/0 flag encoding as the plot adder, matching the readers'
                // exact "1" test.
                string dateString_yyyy_mm_dd_hhmmss_mss = @"yyyy-MM-dd HH:mm:ss,fff";
                int iDaily = task.DAILY ? 1 : 0;
                int iWeekly = task.WEEKLY ? 1 : 0;
                //Write to xml
                task1.Add(new XElement("TASK",
                                        new XElement("ID", task.ID),
                                        new XElement("TASK_GROOP", (int)task.MT_TASK_GROUP),
                                        new XElement("NAME", task.NAME),
                                        new XElement("TASK_TYPE", (int)task.TASK_TYPE),
                                        new XElement("PATH_IN", task.PATH_IN),
                                        new XElement("PATH_OUT", task.PATH_OUT),
                                        new XElement("TIME", task.NEXT_TIME_ACTION.ToString(dateString_yyyy_mm_dd_hhmmss_mss)),
                                        new XElement("DAILY", iDaily),
                                        new XElement("WEEKLY", iWeekly),
                                        new XElement("STATE", (int)task.TASK_STATE),
                                        new XElement("DESCRIPTION", task.DESCRIPTION),
                                        new XElement("FILTER", task.FILE_FILTER),
                                        new XElement("COMMAND", task.COMMAND),
                                        new XElement("PATH_APPLICATION", task.PATH_APPLICATION),
                                        new XElement("CONSOLE", task.SHOW_CONSOLE ? 1 : 0)
                                        )
                             );


                // Writes back the entire document, not just the new element.
                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }

        /// <summary>
        /// Delete Task From Acad Application File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void RemoveAcadAppTaskXML(MT_TaskBatch_AcadApplic task, out string sErr)
        {
            // Removes every TASK under TasksInfo in the application file whose ID text equals
            // task.ID exactly, then saves. If nothing matches, the file is still rewritten with
            // the same content.
            sErr = string.Empty;

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_APP.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                xdoc.Descendants("TasksInfo").Elements("TASK")
                        .Where(x => x.Element("ID").Value == task.ID.ToString()).Remove();

                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }
        #endregion 

        #region ACAD_SCRIPT
        /// <summary>
        /// Read from Task Acad Script XML File
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public MT_ListTyped<MT_TaskBatch_AcadScript> ReadAcadScriptTasksXML(out string sErr)
        {
            // Reads every TASK of MT_TASKS_ACAD_SCRIPT.xml using the shared field rules. The
            // script location comes from the PATH_SCRIPT element and lands in SCRIPT_PATH, and a
            // missing PATH_SCRIPT fails the whole read.
            sErr = string.Empty;

            var lTasks = new MT_ListTyped<MT_TaskBatch_AcadScript>();

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_SCRIPT.xml");

                // A load failure returns an empty list with sErr set.
                XDocument xdoc = XDocument.Load(xmlPath);

                var tasks = from task in xdoc.Descendants("TASK")
                            select new MT_TaskBatch_AcadScript()
                            {
                                ID = task.Element("ID").Value.ToString(),
                                NAME = task.Element("NAME").Value.ToString(),
                                TASK_TYPE = Util.IsNumeric(task.Element("TASK_TYPE").Value.ToString()) ? (MT_TASK)Enum.Parse(typeof(MT_TASK), task.Element("TASK_TYPE").Value.ToString()) : MT_TASK.UNDEFINED,
                                PATH_IN = task.Element("PATH_IN").Value.ToString(),
                                PATH_OUT = task.Element("PATH_OUT").Value.ToString(),
                                NEXT_TIME_ACTION = DateTime.ParseExact(task.Element("TIME").Value.ToString(), "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture),
                                TASK_STATE = Util.IsNumeric(task.Element("STATE").Value.ToString()) ? (MT_TASK_STATE)Enum.Parse(typeof(MT_TASK_STATE), task.Element("STATE").Value.ToString()) : MT_TASK_STATE.CANCEL,
                                DAILY = task.Element("DAILY").Value.ToString() == "1" ? true : false,
                                WEEKLY = task.Element("WEEKLY").Value.ToString() == "1" ? true : false,
                                DESCRIPTION = task.Element("DESCRIPTION").Value.ToString(),
                                FILE_FILTER = task.Element("FILTER").Value.ToString(),
                                MT_TASK_GROUP = Util.IsNumeric(task.Element("TASK_GROOP").Value.ToString()) ? (MT_TASK_GROOP)Enum.Parse(typeof(MT_TASK_GROOP), task.Element("TASK_GROOP").Value.ToString()) : MT_TASK_GROOP.UNDEFINED,
                                SCRIPT_PATH = task.Element("PATH_SCRIPT").Value.ToString(),
                                SHOW_CONSOLE = (string)task.Element("CONSOLE") == "1"


                            };


                List<MT_TaskBatch_AcadScript> listTasks = tasks.ToList();

                // Like the application reader, this only adds names to colTask. The task is added
                // before the Contains call, which throws if colTask has not been created yet.
                for (int i = 0; i < listTasks.Count; i++)
                {
                    lTasks.Add(listTasks[i]);


                    //Add to collection Task Name
                    if (!colTask.Contains(listTasks[i].NAME))
                    {
                        colTask.Add(listTasks[i].NAME);
                    }



                }


            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            // Empty on a load or parse failure, because ToList runs before any task is added.
            return lTasks;

        }

        /// <summary>
        /// Write To Task Acad Script XML File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void AdAcadScriptTaskXML(MT_TaskBatch_AcadScript task, out string sErr)
        {
            // Appends one script TASK under the first TasksInfo element in
            // MT_TASKS_ACAD_SCRIPT.xml. SCRIPT_PATH is written as PATH_SCRIPT, the name the script
            // reader looks up, and CONSOLE is written as 1 or 0. No duplicate-ID check is made.
            sErr = string.Empty;


            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_SCRIPT.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                // First throws when no TasksInfo element exists. The catch reports it and nothing
                // is saved.
                XElement task1 = xdoc.Descendants("TasksInfo").First();


                string dateString_yyyy_mm_dd_hhmmss_mss = @"yyyy-MM-dd HH:mm:ss,fff";
                int iDaily = task.DAILY ? 1 : 0;
                int iWeekly = task.WEEKLY ? 1 : 0;
                //Write to xml
                task1.Add(new XElement("TASK",
                                        new XElement("ID", task.ID),
                                        new XElement("TASK_GROOP", (int)task.MT_TASK_GROUP),
                                        new XElement("NAME", task.NAME),
                                        new XElement("TASK_TYPE", (int)task.TASK_TYPE),
                                        new XElement("PATH_IN", task.PATH_IN),
                                        new XElement("PATH_OUT", task.PATH_OUT),
                                        new XElement("TIME", task.NEXT_TIME_ACTION.ToString(dateString_yyyy_mm_dd_hhmmss_mss)),
                                        new XElement("DAILY", iDaily),
                                        new XElement("WEEKLY", iWeekly),
                                        new XElement("STATE", (int)task.TASK_STATE),
                                        new XElement("DESCRIPTION", task.DESCRIPTION),
                                        new XElement("FILTER", task.FILE_FILTER),
                                        new XElement("PATH_SCRIPT", task.SCRIPT_PATH),
                                        new XElement("CONSOLE", task.SHOW_CONSOLE ? 1 : 0)
                                        )
                             );


                // The whole document is rewritten with the appended TASK.
                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }

        /// <summary>
        /// Delete Task From Acad Script File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void RemoveAcadScriptTaskXML(MT_TaskBatch_AcadScript task, out string sErr)
        {
            // Removes every TASK under TasksInfo in the script file whose ID text equals task.ID
            // exactly. A TASK without an ID child makes the lambda throw, so nothing is removed or
            // saved.
            sErr = string.Empty;

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_ACAD_SCRIPT.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                xdoc.Descendants("TasksInfo").Elements("TASK")
                        .Where(x => x.Element("ID").Value == task.ID.ToString()).Remove();

                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }
        #endregion


        #region Copy Files
        /// <summary>
        /// Read from Task Copy XML File
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public MT_ListTyped<MT_TaskBatch_CopyFiles> ReadCopyFilesTasksXML(out string sErr)
        {
            // Reads every TASK of MT_TASKS_COPY_FILES.xml using only the shared fields. It has no
            // extra children and reads no CONSOLE, so fewer elements are required than for the
            // other kinds. Names are added to colTask, which must already exist.
            sErr = string.Empty;

            var lTasks = new MT_ListTyped<MT_TaskBatch_CopyFiles>();

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_COPY_FILES.xml");

                // A missing or malformed file gives an empty list and sErr.
                XDocument xdoc = XDocument.Load(xmlPath);

                var tasks = from task in xdoc.Descendants("TASK")
                            select new MT_TaskBatch_CopyFiles()
                            {
                                ID = task.Element("ID").Value.ToString(),
                                NAME = task.Element("NAME").Value.ToString(),
                                TASK_TYPE = Util.IsNumeric(task.Element("TASK_TYPE").Value.ToString()) ? (MT_TASK)Enum.Parse(typeof(MT_TASK), task.Element("TASK_TYPE").Value.ToString()) : MT_TASK.UNDEFINED,
                                PATH_IN = task.Element("PATH_IN").Value.ToString(),
                                PATH_OUT = task.Element("PATH_OUT").Value.ToString(),
                                NEXT_TIME_ACTION = DateTime.ParseExact(task.Element("TIME").Value.ToString(), "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture),
                                TASK_STATE = Util.IsNumeric(task.Element("STATE").Value.ToString()) ? (MT_TASK_STATE)Enum.Parse(typeof(MT_TASK_STATE), task.Element("STATE").Value.ToString()) : MT_TASK_STATE.CANCEL,
                                DAILY = task.Element("DAILY").Value.ToString() == "1" ? true : false,
                                WEEKLY = task.Element("WEEKLY").Value.ToString() == "1" ? true : false,
                                DESCRIPTION = task.Element("DESCRIPTION").Value.ToString(),
                                FILE_FILTER = task.Element("FILTER").Value.ToString(),
                                MT_TASK_GROUP = Util.IsNumeric(task.Element("TASK_GROOP").Value.ToString()) ? (MT_TASK_GROOP)Enum.Parse(typeof(MT_TASK_GROOP), task.Element("TASK_GROOP").Value.ToString()) : MT_TASK_GROOP.UNDEFINED


                            };


                // All tasks are built here before any is added, so one malformed TASK empties the
                // result.
                List<MT_TaskBatch_CopyFiles> listTasks = tasks.ToList();

                for (int i = 0; i < listTasks.Count; i++)
                {
                    lTasks.Add(listTasks[i]);


                    //Add to collection Task Name
                    if (!colTask.Contains(listTasks[i].NAME))
                    {
                        colTask.Add(listTasks[i].NAME);
                    }



                }


            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            // Returns the collected tasks, or an empty list after a load or parse failure.
            return lTasks;

        }

        /// <summary>
        /// Add To Task Copy Files XML File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void AddCopyFilesTaskXML(MT_TaskBatch_CopyFiles task, out string sErr)
        {
            // Appends one copy-files TASK under the first TasksInfo element and rewrites the file.
            // Only the shared fields are written, with no CONSOLE, which matches what the
            // copy-files reader reads. No duplicate-ID check is made.
            sErr = string.Empty;


            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_COPY_FILES.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                // First throws when the file has no TasksInfo element, and the file is then left
                // unchanged.
                XElement task1 = xdoc.Descendants("TasksInfo").First();


                string dateString_yyyy_mm_dd_hhmmss_mss = @"yyyy-MM-dd HH:mm:ss,fff";
                int iDaily = task.DAILY ? 1 : 0;
                int iWeekly = task.WEEKLY ? 1 : 0;
                //Write to xml
                task1.Add(new XElement("TASK",
                                        new XElement("ID", task.ID),
                                        new XElement("TASK_GROOP", (int)task.MT_TASK_GROUP),
                                        new XElement("NAME", task.NAME),
                                        new XElement("TASK_TYPE", (int)task.TASK_TYPE),
                                        new XElement("PATH_IN", task.PATH_IN),
                                        new XElement("PATH_OUT", task.PATH_OUT),
                                        new XElement("TIME", task.NEXT_TIME_ACTION.ToString(dateString_yyyy_mm_dd_hhmmss_mss)),
                                        new XElement("DAILY", iDaily),
                                        new XElement("WEEKLY", iWeekly),
                                        new XElement("STATE", (int)task.TASK_STATE),
                                        new XElement("DESCRIPTION", task.DESCRIPTION),
                                        new XElement("FILTER", task.FILE_FILTER)
                                        )
                             );


                // Saving replaces the file with the whole edited document.
                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }

        /// <summary>
        /// Delete Task From Copy Files File
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sErr"></param>
        public void RemoveCopyFilesTaskXML(MT_TaskBatch_CopyFiles task, out string sErr)
        {
            // Removes every TASK under TasksInfo in the copy-files file whose ID text equals
            // task.ID exactly, then saves even when nothing matched.
            sErr = string.Empty;

            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to tasks XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"Tasks\MT_TASKS_COPY_FILES.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                xdoc.Descendants("TasksInfo").Elements("TASK")
                        .Where(x => x.Element("ID").Value == task.ID.ToString()).Remove();

                xdoc.Save(xmlPath);
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }
        #endregion

        #region SYSTEM

        /// <summary>
        /// Get AutoCAD key from the system xml file, separate from the app config file
        /// </summary>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public string ReadAcadXML(out string sErr)
        {
            // Returns the ACAD_MT text of the first INFO1 element in MT_BATCH_SYSTEM.xml. That
            // file sits directly in the Util.CurrentDir folder, not in Tasks. The result is an
            // empty string when there is no INFO1 or on any error.
            sErr = string.Empty;

            string sAcadGame = string.Empty;
            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to system XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"MT_BATCH_SYSTEM.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                // ToList projects every INFO1, so each one needs an ACAD_MT child even though only
                // the first is used. A missing child throws, and the method returns an empty
                // string with sErr set.
                var mt_info = (from info in xdoc.Descendants("INFO1")
                              select new  
                              {
                                  MT_KEY = info.Element("ACAD_MT").Value.ToString()
                              }).ToList();

                // The break keeps only the first INFO1's value.
                foreach (var info in mt_info)
                {
                    sAcadGame = info.MT_KEY;
                    break;
        

                }
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            return sAcadGame;

        }

        /// <summary>
        /// Update XML File
        /// </summary>
        /// <param name="mt_acad">mt_acad Code From Auotodesk</param>
        /// <param name="sErr"></param>
        public void UpdtaeAcadXML(string mt_acad, out string sErr)
        {
            // Sets ACAD_MT on the first INFO1 and saves. SetElementValue creates the child when it
            // is missing and removes it when mt_acad is null. With no INFO1 the loop does not run
            // and the file is saved unchanged.
            sErr = string.Empty;
            
            try
            {

                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to system XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"MT_BATCH_SYSTEM.xml");


                XDocument xdoc = XDocument.Load(xmlPath);

                var mt_info = from info in xdoc.Descendants("INFO1")
                              select info;

                foreach (var info in mt_info)
                {
                    // Only this one child changes. The timeout, console path and provider children
                    // stay as they were.
                    info.SetElementValue("ACAD_MT", mt_acad);
                    break;
                   
                }

                // The whole system file is rewritten, including INFO1 elements after the first.
                xdoc.Save(xmlPath);               


            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }

            

        }

        /// <summary>
        /// Read settings from the system xml file, separate from the app config file
        /// </summary>
        /// <param name="sErr"></param>
        public void ReadSettingsXML(out string sErr)
        {
            // Loads the timeout and console path from the first INFO1 in MT_BATCH_SYSTEM.xml into
            // Initialization.Init. All six children must exist in every INFO1, because the
            // projection reads .Value of each, though only TASK_START_TIMEOUT and ACAD_CONSOLE are
            // used.
            sErr = string.Empty;
            
            try
            {
                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to system XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"MT_BATCH_SYSTEM.xml");

                XDocument xdoc = XDocument.Load(xmlPath);

                var mt_info = (from info in xdoc.Descendants("INFO1")
                              select new
                              {
                                  ACAD_CONSOLE = info.Element("ACAD_CONSOLE").Value.ToString(),
                                  TASK_START_TIMEOUT = info.Element("TASK_START_TIMEOUT").Value.ToString(),
                                  DWF_GEO_PROVIDER = info.Element("DWF_GEO_PROVIDER").Value.ToString(),
                                  PDF_PROVIDER = info.Element("PDF_PROVIDER").Value.ToString(),
                                  PLT_PROVIDER = info.Element("PLT_PROVIDER").Value.ToString(),
                                  ACAD_MT = info.Element("ACAD_MT").Value.ToString()
                                  
                              }).ToList();
               
                foreach (var info in mt_info)
                {

                    // The accepted timeout range is 5 to 3600 inclusive. Anything outside it, or
                    // text Util.IsNumeric rejects, becomes 5 instead of being clamped to the
                    // nearest bound. For example, "60" gives 60, "3600" gives 3600, "4" gives 5,
                    // "4000" gives 5 and "abc" gives 5.
                    if (Util.IsNumeric(info.TASK_START_TIMEOUT))
                    {
                        // If int.Parse throws here, for example on a number beyond the int range,
                        // the catch reports it and ACAD_CONSOLE is not updated.
                        Initialization.Init.TASK_START_TIMEOUT = int.Parse(info.TASK_START_TIMEOUT);
                        
                        if (Initialization.Init.TASK_START_TIMEOUT < 5 || Initialization.Init.TASK_START_TIMEOUT > 3600)
                        {
                            Initialization.Init.TASK_START_TIMEOUT = 5;
                        }

                    }
                    else
                    {
                        Initialization.Init.TASK_START_TIMEOUT = 5;
                    }

                    //Get ACAD Console path
                    Initialization.Init.ACAD_CONSOLE = info.ACAD_CONSOLE.TrimEnd().TrimStart();
                    
                    // Only the first INFO1 is applied. Just before this break, the console path
                    // has its leading and trailing whitespace removed.
                    break;

                }


            }
            catch (Exception exc)
            {
                // When loading or the projection fails, the Init fields keep their earlier values.
                sErr = exc.Message;
            }



        }

        /// <summary>
        /// Update XML File
        /// </summary>
        /// <param name="sErr"></param>
        public void UpdtaeSettingsXML(out string sErr)
        {
            // Writes Init's ACAD_CONSOLE and TASK_START_TIMEOUT back into the first INFO1, the
            // reverse of ReadSettingsXML. ACAD_MT and the provider children are left as they are.
            // The timeout is stored as decimal text without a range check, so a value outside 5 to
            // 3600 is saved and becomes 5 at the next read.
            sErr = string.Empty;
            
            try
            {

                //Load xml
                string assemblyFolder = Util.CurrentDir();

                //Create path to system XML file:
                string xmlPath = Path.Combine(assemblyFolder, @"MT_BATCH_SYSTEM.xml");


                XDocument xdoc = XDocument.Load(xmlPath);

                var mt_info = from info in xdoc.Descendants("INFO1")
                              select info;

                foreach (var info in mt_info)
                {
                    // SetElementValue creates the child when it is missing, so a file without
                    // these entries gains them here.
                    info.SetElementValue("ACAD_CONSOLE", Initialization.Init.ACAD_CONSOLE);
                    info.SetElementValue("TASK_START_TIMEOUT", Initialization.Init.TASK_START_TIMEOUT.ToString()); 
                    
                    break;

                }

                // The file is saved even when no INFO1 exists, and then its content is unchanged.
                xdoc.Save(xmlPath);


            }
            catch (Exception exc)
            {
                sErr = exc.Message;
            }



        }
        #endregion
    }

}
