/*
 * Keeps a trial end value in three places: the MT_KEY value under HKLM\SOFTWARE\MT_TASK_T, an XML
 * file handled by ManXml, and the machine-level MT_KEY environment variable. SetNewDate computes
 * an end date from a yyyyMMdd start string, passes it through MT_UTIL.MT_TO_ME_TR, and writes the
 * result to all three through SetSytsem. Expired reads them back through ReadSytsem, which
 * succeeds only when all three agree. It then sets the shared Init.stam, jwet and trial_day fields
 * from the days left. Most methods catch exceptions and return the message through an sErr out
 * parameter.
 */
using System;
using System.Security.Cryptography;

namespace TASK_MANAGER.melvavex.Security
{
    public class TrialTimeManager
    {
        public TrialTimeManager()
        {
        }

        public void SetNewDate(string trial_number, out string sErr)
        {
            sErr = string.Empty;

            try
            {
                string sTmp = string.Empty;

                // A zero TimeSpan is subtracted, so DT_NOW equals the current local time.
                TimeSpan ts = new TimeSpan(0, 0, 0, 0);
                DateTime DT_NOW = DateTime.Now.Subtract(ts);

                // trial_number must start with eight digits in yyyyMMdd form; a shorter string or
                // an invalid date throws, and the catch below turns that into sErr.
                string yyyy = trial_number.Substring(0, 4);
                string mm = trial_number.Substring(4, 2);
                string dd = trial_number.Substring(6, 2);

                int iYear = Int32.Parse(yyyy);
                int iMonth = Int32.Parse(mm);
                int iDay = Int32.Parse(dd);

                DateTime DT_START_PEROD = new DateTime(iYear, iMonth, iDay);
                // For example, with a start 10 days ago, NOW is today plus 31, iDiff is 41, and
                // the end date becomes today plus 41.
                DateTime NOW = DT_NOW.AddDays(31);
                int iDiff = NOW.Subtract(DT_START_PEROD).Days;

                DateTime DT_END_PEROD = DT_NOW.AddDays(iDiff);
                string END_YEAR = DT_END_PEROD.Year.ToString();
                string END_MONTH = DT_END_PEROD.Month.ToString();
                string END_DAY = DT_END_PEROD.Day.ToString();

                // Zero-padding keeps sSS at exactly eight characters, for example month 3 becomes
                // 03, which matches the length Expired requires.
                if (END_MONTH.Length < 2)
                {
                    END_MONTH = "0" + END_MONTH;
                }

                if (END_DAY.Length < 2)
                {
                    END_DAY = "0" + END_DAY;
                }

                string sSS = END_YEAR + END_MONTH + END_DAY;
                MT_UTIL.MT_TO_ME_TR(sSS, out sTmp);

                SetSytsem(sTmp, out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
        }

        public bool Expired()
        {
            string sErr = string.Empty;

            bool flag = false;

            try
            {
                string sVal2;

                // ReadSytsem returns false when any of the three stores is empty or they disagree;
                // in that case stam is cleared and nothing is rewritten.
                flag = ReadSytsem(out sVal2, out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                if (flag)
                {
                    flag = false;
                }
                else
                {
                    TASK_MANAGER.Initialization.Init.stam = 0;
                    flag = false;

                    return false;
                }

                string sTmp = string.Empty;
                MT_UTIL.MT_FROM_ME_TR(sVal2, out sTmp);

                if (string.IsNullOrEmpty(sTmp))
                {
                    TASK_MANAGER.Initialization.Init.stam = 0;
                    return flag;
                }

                // The decoded value must be eight characters, read below as yyyyMMdd.
                int iSharp = sTmp.Length;

                if (iSharp != 8)
                {
                    TASK_MANAGER.Initialization.Init.stam = 0;
                    return flag;
                }

                DateTime DT_NOW = DateTime.Now;
                // The allowance is 30 days, or 32 when the current month is February.
                TimeSpan ts = new TimeSpan(30, 0, 0, 0);

                if (DT_NOW.Month == 2)
                {
                    ts = new TimeSpan(32, 0, 0, 0);
                }


                // The string form of Init.drive_number is parsed as a yyyyMMdd start date, so it
                // needs at least eight digits.
                string tmp = TASK_MANAGER.Initialization.Init.drive_number.ToString().Substring(0, 4);
                string tmp1 = TASK_MANAGER.Initialization.Init.drive_number.ToString().Substring(4, 2);
                string tmp2 = TASK_MANAGER.Initialization.Init.drive_number.ToString().Substring(6, 2);

                int iYear2 = Int32.Parse(tmp);
                int iMonth2 = Int32.Parse(tmp1);
                int iDay2 = Int32.Parse(tmp2);

                DateTime DT_START_PEROD = new DateTime(iYear2, iMonth2, iDay2);

                string yyyy = sTmp.Substring(0, 4);
                string mm = sTmp.Substring(4, 2);
                string dd = sTmp.Substring(6, 2);

                int iYear = Int32.Parse(yyyy);
                int iMonth = Int32.Parse(mm);
                int iDay = Int32.Parse(dd);

                DateTime DT_END_PEROD = new DateTime(iYear, iMonth, iDay);

                // For example, with the stored end 5 days ahead and a start 20 days ago, the
                // period ends at start + 5 + 30, which is today plus 15. iDays is then 15, and
                // trial_day becomes 15.
                int iDiff = DT_END_PEROD.Subtract(DT_NOW).Days;
                DateTime END_OF_CURRENT_PEROD = DT_START_PEROD.AddDays(iDiff);
                END_OF_CURRENT_PEROD = END_OF_CURRENT_PEROD.Add(ts);

                int iDays = END_OF_CURRENT_PEROD.Subtract(DT_NOW).Days;

                // iDays of 31 or more fails both inner tests, so flag stays false and the reset
                // below runs.
                if (iDays > 31)
                { }
                else
                {
                    if (0 <= iDays && iDays <= 30)
                    {
                        TASK_MANAGER.Initialization.Init.stam = 9;
                        TASK_MANAGER.Initialization.Init.jwet = 8;
                        TASK_MANAGER.Initialization.Init.trial_day = 30 - iDays;

                        // When iDays is 30, trial_day would be 0, so it is raised to 1.
                        if (TASK_MANAGER.Initialization.Init.trial_day == 0) TASK_MANAGER.Initialization.Init.trial_day = 1;

                        flag = true;
                    }
                    else if (iDays < 0)
                    {
                        TASK_MANAGER.Initialization.Init.stam = 0;

                        flag = false;
                    }
                }

                // Any path that reaches here with flag false writes different fixed values to the
                // registry, the XML and the environment variable. The three stores then no longer
                // match, so later ReadSytsem calls return false.
                if (flag == false)
                {
                    StoreDate("5434334803");

                    Business_Logic.XML.ManXml xml = new Business_Logic.XML.ManXml();

                    string _drive = string.Empty;
                    xml.UpdtaeAcadXML("4354343434", out sErr);
                    if (!string.IsNullOrEmpty(sErr))
                    {
                        throw new ArgumentException(sErr);
                    }
                    Environment.SetEnvironmentVariable("MT_KEY", "434333", EnvironmentVariableTarget.Machine);
                }

            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }

            return flag;
        }

        /// <summary>
        /// Creates the key if it is missing. A failure is only shown in a message box and is not
        /// passed back, so callers carry on to the next store.
        /// </summary>
        private void StoreDate(string value)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\MT_TASK_T"))
                {
                    key.SetValue("MT_KEY", value, Microsoft.Win32.RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns false at once if the machine-level MT_KEY variable already exists. Otherwise it
        /// returns true only when the XML value was read without error and decodes to a non-empty
        /// string.
        /// </summary>
        public bool CheckSystem(out string sErr)
        {
            sErr = string.Empty;
            bool flag = true;

            try
            {
                string sVal1 = Environment.GetEnvironmentVariable("MT_KEY", EnvironmentVariableTarget.Machine);

                if (sVal1 != null) return false;

                Business_Logic.XML.ManXml xml = new Business_Logic.XML.ManXml();
                string sVal3 = string.Empty;
                string sTmp = xml.ReadAcadXML(out sErr);

                if (!string.IsNullOrEmpty(sErr))
                {
                    flag = false;
                }

                string all = string.Empty;
                MT_UTIL.MT_FROM_ME_TR(sTmp, out all);

                if (string.IsNullOrEmpty(all)) flag = false;

                string sVal2 = string.Empty;

                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\MT_TASK_T"))
                {
                    if (key != null)
                    {
                        sVal2 = (string)key.GetValue("MT_KEY");
                    }
                }
                sVal3 = Environment.GetEnvironmentVariable("MT_KEY", EnvironmentVariableTarget.Machine);
                string sTmp1 = string.Empty;
                if (!string.IsNullOrWhiteSpace(sTmp1))
                {
                    MT_UTIL.MT_FROM_ME_TR(sVal3, out sTmp1);
                }

                if (!string.IsNullOrEmpty(sTmp1)) flag = false;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// The same value goes to the registry, the XML and the environment variable, in that
        /// order, which is the agreement ReadSytsem checks. An XML error stops the sequence before
        /// the environment variable is set.
        /// </summary>
        internal void SetSytsem(string input, out string sErr)
        {
            sErr = string.Empty;

            try
            {
                string val = input;

                Random rnd = new Random();
                // Next has an exclusive upper bound, so an empty input is replaced with an 8- or
                // 9-digit number.
                int random = rnd.Next(10000000, 1000000000);

                if (string.IsNullOrEmpty(val))
                {
                    val = random.ToString();
                }

                StoreDate(val);

                Business_Logic.XML.ManXml xml = new Business_Logic.XML.ManXml();
                string _drive = string.Empty;
                xml.UpdtaeAcadXML(val, out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }
                Environment.SetEnvironmentVariable("MT_KEY", val, EnvironmentVariableTarget.Machine);
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
        }

        /// <summary>
        /// flag is true only when the registry, XML and environment values are all non-empty and
        /// equal. sVal receives the registry value even when they disagree.
        /// </summary>
        internal static bool ReadSytsem(out string sVal, out string sErr)
        {
            sErr = string.Empty;
            bool flag = true;
            sVal = string.Empty;

            try
            {
                string sVal2 = string.Empty;

                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\MT_TASK_T"))
                {
                    sVal2 = (string)key.GetValue("MT_KEY");
                }

                Business_Logic.XML.ManXml xml = new Business_Logic.XML.ManXml();
                string sVal3 = string.Empty;
                string sTmp = xml.ReadAcadXML(out sErr);
                if (!string.IsNullOrEmpty(sErr))
                {
                    throw new ArgumentException(sErr);
                }

                string sVal1 = Environment.GetEnvironmentVariable("MT_KEY", EnvironmentVariableTarget.Machine);

                if (string.IsNullOrEmpty(sVal1)) flag = false;
                if (string.IsNullOrEmpty(sTmp)) flag = false;
                if (string.IsNullOrEmpty(sVal2)) flag = false;

                if (sVal2 != sTmp) flag = false;
                if (sVal2 != sVal1) flag = false;

                sVal = sVal2;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
            return flag;
        }
    }
}
