using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Windows;
using System.Diagnostics;

namespace TASK_MANAGER
{
    public class Util
    {
        /// <summary>
        /// Opening with FileShare.None fails while any other handle is open.
        /// UnauthorizedAccessException is not an IOException, so it is not caught here and
        /// propagates.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// The match is a case-sensitive substring test, so "NOTE" also counts NOTEPAD. A single
        /// matching process, such as the caller itself, gives false.
        /// </summary>
        public static bool IsProcessOpen(string name)
        {
            int u = 0;
            //here we're going to get a list of all running processes on
            //the computer
            foreach (Process clsProcess in Process.GetProcesses())
            {
                //count the running processes whose name contains the given
                //name; more than one means another instance is running. Be
                //sure to not add the .exe to the name you provide, i.e:
                //NOTEPAD, not NOTEPAD.EXE
                if (clsProcess.ProcessName.Contains(name)) u++;

                if(u > 1) return true;
             }
            //otherwise return a false
            return false;
        }
        public static string CurrentDir()
        {
            // This is the location of the assembly that contains Util, not of the entry
            // executable.
            Assembly assemblyInfo = Assembly.GetExecutingAssembly();
            FileInfo fileInfo = new FileInfo(assemblyInfo.Location);
            return fileInfo.DirectoryName;
        }

        /// <summary>
        /// A missing file also returns true, because the thrown FileNotFoundException lands in the
        /// catch. Read access can succeed while another process has the file open with read
        /// sharing.
        /// </summary>
        public static bool ReturnIsFileOpen(string file)
        {
            bool returnValue = false;
            try
            {
                if (!(File.Exists(file)))
                {
                    throw new FileNotFoundException(file + " could not be found!");
                }
                System.IO.FileStream fs = File.OpenRead(file);
                fs.Close();
            }
            catch
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Null and empty strings give false. TryParse uses the current culture and allows
        /// surrounding whitespace, so " 12 " counts as numeric.
        /// </summary>
        public static bool IsNumeric(string anyString)
        {
            if (anyString == null)
            {
                anyString = "";
            }
            if (anyString.Length > 0)
            {

                // Any comma rejects the value before parsing, so "1,000" is false, and so is "1,5"
                // even where the comma is the decimal separator.
                if (anyString.Contains(",")) return false;

                double dummyOut = new double();
                return double.TryParse(anyString, out dummyOut);
            }
            else
            {
                return false;
            }
        }

        public static bool DataTableIsEmptyOrNull(System.Data.DataTable dt)
        {
            if (dt == null) return true;
            else if (dt.Rows.Count == 0) return true;
            else
                return false ;
        }

        public static bool DataTableIsEmptyOrNull(System.Collections.CollectionBase col)
        {
            if (col == null) return true;
            else if (col.Count == 0) return true;
            else
                return false;
        }
        /// <summary>
        /// Checks whether a file name matches a comma-separated filter;
        /// entries ending in * match by prefix, others by name ignoring case.
        /// </summary>
        public static bool FileNameIncluded(string file_name, string filter)
        {
            bool bfile = false;
            // An empty filter includes every file name.
            if (String.IsNullOrEmpty(filter)) return true;

            string[] seps = new string[1] {","};
            // Entries are not trimmed, so in "a, b" the second entry is " b". A filter of only
            // commas leaves no entries and excludes every name.
            string[] arr = filter.Split(seps, StringSplitOptions.RemoveEmptyEntries);

            if (arr == null) return false;
            else if(arr.Length == 0) return false;

            for (int i = 0; i < arr.Length; i++)
            {
                string s = arr[i];
                if (s.EndsWith("*"))
                {
                    // All trailing '*' characters are removed, so a lone "*" matches every name.
                    // This prefix test is case-sensitive: "ab*" matches "abc" but not "ABc".
                    s = s.TrimEnd(new char[] {'*'});
                    if (file_name.StartsWith(s))
                    {
                        bfile = true;
                        break;
                    }
                }
                else
                {
                    // Compares names with current-culture upper-casing, so the match ignores case.
                    if (s.ToUpper() == file_name.ToUpper())
                    {
                        bfile = true;
                        break;
                    }
                }
            }
            return bfile;
        }
    }
}
