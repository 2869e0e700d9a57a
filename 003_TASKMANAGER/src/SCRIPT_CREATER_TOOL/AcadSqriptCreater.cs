using System;
using System.IO;
using System.Text;
using TASK_MANAGER;

namespace SCRIPT_CREATER_TOOL
{
    /// <summary>
    /// Fills an AutoCAD script or DSD template of TASK_MANAGER.Resource for one drawing and writes
    /// it into the Temp folder beside the program, as "task id_drawing name" with the file's
    /// extension. Each method returns the path written, or an empty string with the message in
    /// sEx. The plot output is the drawing's name with the format's extension in path_out.
    /// </summary>
    public class AcadSqriptCreater
    {
        public string CreateSCRFilePDFres(string dwg, string file_id, string path_out, string page_setup, string layout, string task_name, string device, string template, out string sEx)
        {
            return CreatePlotScript(dwg, path_out, page_setup, layout, task_name, device, template, ".pdf", out sEx);
        }

        public string CreateSCRFilePLTRes(string dwg, string file_id, string path_out, string page_setup, string layout, string task_name, string device, string template, out string sEx)
        {
            return CreatePlotScript(dwg, path_out, page_setup, layout, task_name, device, template, ".plt", out sEx);
        }

        public string CreateSCRFilePNGres(string dwg, string file_id, string path_out, string page_setup, string layout, string task_name, string device, string template, out string sEx)
        {
            return CreatePlotScript(dwg, path_out, page_setup, layout, task_name, device, template, ".png", out sEx);
        }

        public string CreateSCRFileJPGres(string dwg, string file_id, string path_out, string page_setup, string layout, string task_name, string device, string template, out string sEx)
        {
            return CreatePlotScript(dwg, path_out, page_setup, layout, task_name, device, template, ".jpg", out sEx);
        }

        /// <summary>
        /// The publish list for one drawing: its layout and page setup, published to a .dwf in
        /// path_out, in 3D when Has3DDWF is 1.
        /// </summary>
        public string CreateDSDFileRes(string dwg, string path_out, string page_setup, string layout, string task_name, int Has3DDWF, string template, out string sEx)
        {
            return Create(task_name, dwg, ".dsd", template, out sEx,
                "{NAME}", Path.GetFileNameWithoutExtension(dwg),
                "{DWG}", dwg,
                "{LAYOUT}", layout,
                "{PAGESETUP}", page_setup,
                "{THREED}", Has3DDWF.ToString(),
                "{OUTDIR}", path_out,
                "{OUT}", OutputFile(dwg, path_out, ".dwf"));
        }

        /// <summary>The script that publishes the DSD file made by CreateDSDFileRes.</summary>
        public string CreateSCRFileGeoDWFRes(string dwg, string dsd, string file_id, string task_name, string template, out string sEx)
        {
            return Create(task_name, dwg, ".scr", template, out sEx, "{DSD}", dsd, "{DWG}", dwg);
        }

        /// <summary>AutoLISP takes '\' in a string as an escape, so the path is written with '/'.</summary>
        public string CreateSCRrunARX(string dwg, string file_id, string command, string app_path, string task_name, string template, out string sEx)
        {
            return Create(task_name, dwg, ".scr", template, out sEx, "{APP}", app_path.Replace('\\', '/'), "{COMMAND}", command);
        }

        public string CreateSCRrunLSP(string dwg, string file_id, string command, string app_path, string task_name, string template, out string sEx)
        {
            return Create(task_name, dwg, ".scr", template, out sEx, "{APP}", app_path.Replace('\\', '/'), "{COMMAND}", command);
        }

        public string CreateSCRrunNET(string dwg, string file_id, string command, string app_path, string task_name, string template, out string sEx)
        {
            return Create(task_name, dwg, ".scr", template, out sEx, "{APP}", app_path, "{COMMAND}", command);
        }

        /// <summary>Temp beside the program, made when it is missing; Stop clears it.</summary>
        internal static string TempDir()
        {
            string temp = Path.Combine(Util.CurrentDir(), "Temp");
            if (!Directory.Exists(temp))
            {
                Directory.CreateDirectory(temp);
            }
            return temp;
        }

        private string CreatePlotScript(string dwg, string path_out, string page_setup, string layout, string task_name, string device, string template, string ext, out string sEx)
        {
            return Create(task_name, dwg, ".scr", template, out sEx,
                "{LAYOUT}", layout,
                "{PAGESETUP}", page_setup,
                "{DEVICE}", device,
                "{OUT}", OutputFile(dwg, path_out, ext));
        }

        private static string OutputFile(string dwg, string path_out, string ext)
        {
            return Path.Combine(path_out, Path.GetFileNameWithoutExtension(dwg) + ext);
        }

        /// <summary>pairs holds each placeholder followed by its value.</summary>
        private string Create(string task_name, string dwg, string ext, string template, out string sEx, params string[] pairs)
        {
            sEx = string.Empty;
            string path = string.Empty;
            try
            {
                string text = template;
                for (int i = 0; i + 1 < pairs.Length; i += 2)
                {
                    text = text.Replace(pairs[i], pairs[i + 1]);
                }

                path = Path.Combine(TempDir(), task_name + "_" + Path.GetFileNameWithoutExtension(dwg) + ext);
                File.WriteAllText(path, text, Encoding.Default);
            }
            catch (Exception ex)
            {
                path = string.Empty;
                sEx = ex.Message;
            }
            return path;
        }
    }
}
