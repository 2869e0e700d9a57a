/*
 * Drives ManXml through the same files the program keeps beside it. One test saves a task of each
 * of the four kinds, reads all tasks back, compares them and removes them. Two tests add
 * hand-written TASK elements to a task file to see how bad values are read. Two more rewrite
 * MT_BATCH_SYSTEM.xml to check the timeout limits and the settings round trip. All tests share
 * these files and Init's static fields, so runs must not overlap.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.Tasks;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Initialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TASK_MANAGER.Tests
{
    /// <summary>The editors' Save and Delete, and the Settings panel, through ManXml.</summary>
    public class TaskXmlTests
    {
        /// <summary>
        /// Sets every shared field so AssertSame can compare them all. A new Guid keeps these tasks
        /// apart from any others in the files, and FILE_FILTER uses both a wildcard and a comma
        /// list.
        /// </summary>
        private static T Fill<T>(T task, MT_TASK type, MT_TASK_GROOP group) where T : MT_TaskBatch
        {
            task.ID = Guid.NewGuid().ToString();
            task.NAME = "task " + type;
            task.TASK_TYPE = type;
            task.MT_TASK_GROUP = group;
            task.PATH_IN = @"C:\in";
            task.PATH_OUT = @"C:\out";
            // The time carries milliseconds, so the compare below also checks that they survive
            // writing and reading.
            task.NEXT_TIME_ACTION = new DateTime(2026, 12, 13, 7, 30, 15, 250);
            task.TASK_STATE = MT_TASK_STATE.WAITING;
            task.DAILY = false;
            task.WEEKLY = true;
            task.DESCRIPTION = "nightly";
            task.FILE_FILTER = "A*,B";
            return task;
        }

        /// <summary>
        /// Comparing types checks that reading rebuilds the same subclass that was saved, not a
        /// plain MT_TaskBatch.
        /// </summary>
        private static void AssertSame(MT_TaskBatch saved, MT_TaskBatch read)
        {
            Assert.Equal(saved.GetType(), read.GetType());
            Assert.Equal(saved.NAME, read.NAME);
            Assert.Equal(saved.TASK_TYPE, read.TASK_TYPE);
            Assert.Equal(saved.MT_TASK_GROUP, read.MT_TASK_GROUP);
            Assert.Equal(saved.PATH_IN, read.PATH_IN);
            Assert.Equal(saved.PATH_OUT, read.PATH_OUT);
            Assert.Equal(saved.NEXT_TIME_ACTION, read.NEXT_TIME_ACTION);
            Assert.Equal(saved.TASK_STATE, read.TASK_STATE);
            Assert.Equal(saved.DAILY, read.DAILY);
            Assert.Equal(saved.WEEKLY, read.WEEKLY);
            Assert.Equal(saved.DESCRIPTION, read.DESCRIPTION);
            Assert.Equal(saved.FILE_FILTER, read.FILE_FILTER);
        }

        [Fact]
        public void EachKindOfTaskIsSavedReadBackWholeAndDeleted()
        {
            var xml = new ManXml();
            string sErr;

            var plot = Fill(new MT_TaskBatch_ACAD(), MT_TASK.DWF_GEO, MT_TASK_GROOP.PLOT);
            plot.PAGESETUP = "A3";
            plot.LAYOUT = "Layout1";
            plot.PLOT_DEVICE = "DWF6 ePlot";
            // With Has3DDWF at 1, CreateDSDFileRes makes a 3D publish; the test checks that the
            // number itself comes back.
            plot.Has3DDWF = 1;
            plot.SHOW_CONSOLE = true;
            var app = Fill(new MT_TaskBatch_AcadApplic(), MT_TASK.LISP, MT_TASK_GROOP.ACAD_RUN_APPLIACTION);
            app.COMMAND = "(c:fix)";
            app.PATH_APPLICATION = @"C:\apps\fix.lsp";
            app.SHOW_CONSOLE = true;
            var script = Fill(new MT_TaskBatch_AcadScript(), MT_TASK.SCR, MT_TASK_GROOP.ACAD_RUN_SCRIPT);
            script.SCRIPT_PATH = @"C:\scripts\purge.scr";
            script.SHOW_CONSOLE = true;
            var copy = Fill(new MT_TaskBatch_CopyFiles(), MT_TASK.COPY_FILES, MT_TASK_GROOP.FILE_SYSTEM);

            // Each kind has its own add method, and an empty sErr means no error was reported.
            xml.AdAcadPlotTaskXML(plot, out sErr); Assert.Equal("", sErr);
            xml.AdAcadAppTaskXML(app, out sErr); Assert.Equal("", sErr);
            xml.AdAcadScriptTaskXML(script, out sErr); Assert.Equal("", sErr);
            xml.AddCopyFilesTaskXML(copy, out sErr); Assert.Equal("", sErr);

            MT_ListTyped<MT_TaskBatch> all = xml.ReadTasksXML(out sErr);
            Assert.Equal("", sErr);
            foreach (MT_TaskBatch saved in new MT_TaskBatch[] { plot, app, script, copy })
            {
                // Single also fails if an ID was written twice, so each save must add exactly one
                // TASK.
                AssertSame(saved, all.Single(t => t.ID == saved.ID));
            }
            var readPlot = (MT_TaskBatch_ACAD)all.Single(t => t.ID == plot.ID);
            Assert.Equal("A3", readPlot.PAGESETUP);
            Assert.Equal("Layout1", readPlot.LAYOUT);
            Assert.Equal("DWF6 ePlot", readPlot.PLOT_DEVICE);
            Assert.Equal(1, readPlot.Has3DDWF);
            Assert.True(readPlot.SHOW_CONSOLE);
            var readApp = (MT_TaskBatch_AcadApplic)all.Single(t => t.ID == app.ID);
            Assert.Equal(app.COMMAND, readApp.COMMAND);
            Assert.Equal(app.PATH_APPLICATION, readApp.PATH_APPLICATION);
            Assert.True(readApp.SHOW_CONSOLE);
            var readScript = (MT_TaskBatch_AcadScript)all.Single(t => t.ID == script.ID);
            Assert.Equal(script.SCRIPT_PATH, readScript.SCRIPT_PATH);
            Assert.True(readScript.SHOW_CONSOLE);
            // The auto-complete names of the editors and the search box.
            Assert.Contains(app.NAME, ManXml.colTask.Cast<string>());
            Assert.Contains("A3", ManXml.colPagesetup.Cast<string>());

            // Each kind is removed through its own method, in the same order as it was added.
            xml.RemoveAcadPlotTaskXML(plot, out sErr); Assert.Equal("", sErr);
            xml.RemoveAcadAppTaskXML(app, out sErr); Assert.Equal("", sErr);
            xml.RemoveAcadScriptTaskXML(script, out sErr); Assert.Equal("", sErr);
            xml.RemoveCopyFilesTaskXML(copy, out sErr); Assert.Equal("", sErr);

            all = xml.ReadTasksXML(out sErr);
            Assert.Equal("", sErr);
            // A fresh read shows that every removal reached its file.
            Assert.DoesNotContain(all, t => t.ID == plot.ID || t.ID == app.ID || t.ID == script.ID || t.ID == copy.ID);
        }

        /// <summary>Reads all tasks with one more TASK stored in a task file, then puts the file
        /// back as it was.</summary>
        private static MT_ListTyped<MT_TaskBatch> ReadWithStoredTask(string file, XElement task, out string sErr)
        {
            string path = Path.Combine(Util.CurrentDir(), "Tasks", file);
            // Keeps the raw text so that the finally block can restore the file exactly, even when
            // the read throws, so later tests see the file unchanged.
            string before = File.ReadAllText(path);
            try
            {
                XDocument doc = XDocument.Load(path);
                doc.Root.Add(task);
                doc.Save(path);
                // The read runs inside try, so the file is restored only after the read has
                // returned.
                return new ManXml().ReadTasksXML(out sErr);
            }
            finally
            {
                File.WriteAllText(path, before);
            }
        }

        [Fact]
        public void AStoredTaskWithTextForNumbersFallsBackToUndefinedAndCancel()
        {
            string sErr;
            // TASK_GROOP, TASK_TYPE and STATE hold words where numbers are stored. The read must
            // keep the task, give UNDEFINED, UNDEFINED and CANCEL, and report no error.
            var tasks = ReadWithStoredTask("MT_TASKS_COPY_FILES.xml", new XElement("TASK",
                new XElement("ID", "x1"), new XElement("TASK_GROOP", "copier"), new XElement("NAME", "x"),
                new XElement("TASK_TYPE", "copy"), new XElement("PATH_IN", ""), new XElement("PATH_OUT", ""),
                new XElement("TIME", "2026-12-13 07:30:15,250"), new XElement("DAILY", "1"), new XElement("WEEKLY", "0"),
                new XElement("STATE", "on"), new XElement("DESCRIPTION", ""), new XElement("FILTER", "")), out sErr);

            Assert.Equal("", sErr);
            MT_TaskBatch task = tasks.Single(t => t.ID == "x1");
            Assert.Equal(MT_TASK.UNDEFINED, task.TASK_TYPE);
            Assert.Equal(MT_TASK_GROOP.UNDEFINED, task.MT_TASK_GROUP);
            Assert.Equal(MT_TASK_STATE.CANCEL, task.TASK_STATE);
        }

        [Fact]
        public void AStoredTaskWithABadTimeIsReportedThroughSErr()
        {
            string sErr;
            // TIME has no clock part and a different layout. Only a non-empty sErr is asserted, so
            // whether the task is kept does not matter here.
            ReadWithStoredTask("MT_TASKS_ACAD_SCRIPT.xml", new XElement("TASK", new XElement("ID", "x2"),
                new XElement("NAME", "x"), new XElement("TASK_TYPE", "10"), new XElement("PATH_IN", ""),
                new XElement("PATH_OUT", ""), new XElement("TIME", "13.12.2026")), out sErr);

            Assert.NotEqual("", sErr);
        }

        /// <summary>
        /// Rows: text and 4000 both fall back to 5, while 3600, the upper end of the range, is kept
        /// as stored.
        /// </summary>
        [Theory]
        [InlineData("abc", 5)]
        [InlineData("4000", 5)]
        [InlineData("3600", 3600)]
        public void SettingsReadGivesFiveForATimeoutThatIsNotNumericOrOutOf5To3600(string stored, int expected)
        {
            var xml = new ManXml();
            string sErr;
            // The first read loads the current console, so the test can show that a bad timeout
            // leaves it unchanged.
            xml.ReadSettingsXML(out sErr);
            Assert.Equal("", sErr);
            string console = Init.ACAD_CONSOLE;
            string path = Path.Combine(Util.CurrentDir(), "MT_BATCH_SYSTEM.xml");
            XDocument doc = XDocument.Load(path);
            // First throws if the file has no TASK_START_TIMEOUT element. The stored value is left
            // in the file until the settings are written again.
            doc.Descendants("TASK_START_TIMEOUT").First().Value = stored;
            doc.Save(path);

            xml.ReadSettingsXML(out sErr);

            Assert.Equal("", sErr);
            Assert.Equal(expected, Init.TASK_START_TIMEOUT);
            Assert.Equal(console, Init.ACAD_CONSOLE);
        }

        [Fact]
        public void SettingsSaveWritesConsoleAndTimeoutThatAreReadAgain()
        {
            var xml = new ManXml();
            string sErr;
            // These values are written through Init's statics and then cleared, so the assertions
            // can only pass on what the read takes from the file.
            Init.ACAD_CONSOLE = @"C:\Program Files\Autodesk\AutoCAD\accoreconsole.exe";
            Init.TASK_START_TIMEOUT = 120;
            xml.UpdtaeSettingsXML(out sErr);
            Assert.Equal("", sErr);
            Init.ACAD_CONSOLE = string.Empty;
            Init.TASK_START_TIMEOUT = 0;

            xml.ReadSettingsXML(out sErr);

            Assert.Equal("", sErr);
            Assert.Equal(@"C:\Program Files\Autodesk\AutoCAD\accoreconsole.exe", Init.ACAD_CONSOLE);
            Assert.Equal(120, Init.TASK_START_TIMEOUT);
        }
    }
}
