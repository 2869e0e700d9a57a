/*
 * Fills the mt_pdf resource template into a plot script for an empty drawing in the temp folder
 * and checks the values that reach the script. It then runs the console found under stubs twice
 * with that script. The test expects true while the drawing exists and false once it is deleted,
 * with sEx empty both times, because a nonzero exit code is not an exception.
 */
using System.IO;
using System.Resources;
using SCRIPT_CREATER_TOOL;
using TASK_MANAGER.MT_Features;
using Xunit;

namespace TASK_MANAGER.Tests
{
    /// <summary>The AutoCAD step of a PDF plotting task, as PDF_TASK.PlotPDF takes it, on the
    /// stand-in console.</summary>
    public class AcadScriptTests
    {
        [Fact]
        public void ThePlotScriptNamesItsOutputAndRunsOnTheConsole()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mt_plot_test");
            Directory.CreateDirectory(folder);
            var file = new conFile { ID = "-999", NAME = "Plan 1", PATH = folder, PATH_OUT = folder };
            File.WriteAllText(file.FULL_PATH_DWG, "");
            string template = new ResourceManager("TASK_MANAGER.Resource", typeof(Util).Assembly).GetString("mt_pdf");
            string sEx;

            string script = new AcadSqriptCreater().CreateSCRFilePDFres(file.FULL_PATH_DWG, file.ID, file.PATH_OUT,
                "A3", "Layout1", "task-1", "DWG To PDF", template, out sEx);

            Assert.Equal("", sEx);
            // Create writes into Temp beside the program, naming the file after the task and the
            // drawing, here task-1_Plan 1.scr.
            Assert.Equal(Path.Combine(Util.CurrentDir(), "Temp"), Path.GetDirectoryName(script));
            string text = File.ReadAllText(script);
            Assert.Contains("\"" + Path.Combine(folder, "Plan 1.pdf") + "\"", text);
            Assert.Contains("Layout1", text);
            Assert.Contains("A3", text);
            Assert.Contains("DWG To PDF", text);

            var runner = new AcadScriptRunner();
            string console = "\"" + Stubs.Console + "\"";
            Assert.True(runner.RunAcadScript("m1.bat", console, "\"" + file.FULL_PATH_DWG + "\"", "\"" + script + "\"", false, out sEx));
            Assert.Equal("", sEx);
            Assert.Contains("/i \"" + file.FULL_PATH_DWG + "\"", File.ReadAllText(Path.Combine(Util.CurrentDir(), "Temp", "m1.bat")));

            File.Delete(file.FULL_PATH_DWG);
            // The bat file is written again on this call; only the exit code gives the different
            // result.
            Assert.False(runner.RunAcadScript("m1.bat", console, "\"" + file.FULL_PATH_DWG + "\"", "\"" + script + "\"", false, out sEx));
            Assert.Equal("", sEx);
        }
    }
}
