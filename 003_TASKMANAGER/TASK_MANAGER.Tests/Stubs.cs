/*
 * Walks up from the program's folder to the first folder that holds stubs and returns the console
 * path inside it. With no such folder above, Parent turns null and the loop throws.
 */
using System.IO;

namespace TASK_MANAGER.Tests
{
    /// <summary>Finds stubs/ of the checkout above the test's folder.</summary>
    internal static class Stubs
    {
        public static string Console
        {
            get
            {
                var dir = new DirectoryInfo(Util.CurrentDir());
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "stubs", "accoreconsole");
            }
        }
    }
}
