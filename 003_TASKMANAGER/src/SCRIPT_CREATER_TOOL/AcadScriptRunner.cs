using System;
using System.Diagnostics;
using System.IO;

namespace SCRIPT_CREATER_TOOL
{
    /// <summary>
    /// Runs the AutoCAD Core Console on one drawing with one script.
    /// </summary>
    public class AcadScriptRunner
    {
        /// <summary>
        /// console, dwg and script arrive quoted. The command line is also written into
        /// Temp\bat_name. The console window shows only when show is true. Waits for the console
        /// and returns true when it exits with 0; a console that cannot be started is reported
        /// through sEx.
        /// </summary>
        public bool RunAcadScript(string bat_name, string console, string dwg, string script, bool show, out string sEx)
        {
            sEx = string.Empty;
            bool result = false;
            try
            {
                string arguments = "/i " + dwg + " /s " + script;
                File.WriteAllText(Path.Combine(AcadSqriptCreater.TempDir(), bat_name), console + " " + arguments);

                ProcessStartInfo info = new ProcessStartInfo(console.Trim('"'), arguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = !show;
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    result = process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                sEx = ex.Message;
            }
            return result;
        }
    }
}
