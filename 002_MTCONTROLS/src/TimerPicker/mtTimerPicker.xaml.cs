/*
 * Implements a 12-hour time picker of hour, minute, second and AM/PM text fields, where toggle
 * buttons choose which field two step buttons change. Button_Click steps the chosen field up and
 * btn2_Click steps it down, each wrapping within its range, and both flip AM/PM. SetTime fills the
 * fields from a DateTime, and GetTime parses them back onto today's date. Every step and GetTime
 * use int.Parse on field text, which throws if a field does not hold an integer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MT_CONTROLS.TimerPicker
{
    /// <summary>
    /// Interaction logic for mtTimerPicker.xaml
    /// </summary>
    public partial class mtTimerPicker : UserControl
    {
        public mtTimerPicker()
        {
            InitializeComponent();
        }

        #region ButtonClick

        /// <summary>
        /// If more than one toggle is checked, only the first in the order hour, minute, second,
        /// AM/PM changes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (HrBtn.IsChecked == true)
            {
                int h = int.Parse(HrTxt.Text);
                // Hours wrap 12 to 1: 12 becomes 0 and the increment gives 1; unlike SetTime, the
                // result has no leading zero.
                if (h == 12)
                    h = h - h;
                h++;
                HrTxt.Text = h.ToString();

            }
            else if (MinBtn.IsChecked == true)
            {


                int m = int.Parse(MinTxt.Text);
                // Minutes wrap 59 to 00, since -1 plus one is 0; single-digit results get a
                // leading zero, so 5 shows as "05".
                if (m == 59)
                    m = -1;
                m++;
                if (m.ToString().Length == 1)
                {
                    MinTxt.Text = "0" + m.ToString();
                }
                else
                {
                    MinTxt.Text = m.ToString();
                }

            }
            else if (SecBtn.IsChecked == true)
            {
                int s = int.Parse(SecTxt.Text);
                if (s == 59)
                    s = -1;
                s++;
                if (s.ToString().Length == 1)
                {
                    SecTxt.Text = "0" + s.ToString();
                }
                else
                {
                    SecTxt.Text = s.ToString();
                }

            }
            else if (AmPmBtn.IsChecked == true)
            {
                if (AmPmTxt.Text == "AM")
                {
                    AmPmTxt.Text = "PM";
                }
                else
                {
                    AmPmTxt.Text = "AM";
                }
            }
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            if (HrBtn.IsChecked == true)
            {
                int h = int.Parse(HrTxt.Text);
                // Hours wrap down from 1 to 12 by jumping to 13 before the decrement.
                if (h == 1)
                    h = 13;
                h--;
                HrTxt.Text = h.ToString();

            }
            else if (MinBtn.IsChecked == true)
            {
                int m = int.Parse(MinTxt.Text);
                // Minutes wrap down from 00 to 59 by jumping to 60 before the decrement.
                if (m == 0)
                    m = 60;
                m--;
                if (m.ToString().Length == 1)
                {
                    MinTxt.Text = "0" + m.ToString();
                }
                else
                {
                    MinTxt.Text = m.ToString();
                }

            }
            else if (SecBtn.IsChecked == true)
            {
                int s = int.Parse(SecTxt.Text);
                if (s == 0)
                    s = 60;
                s--;
                if (s.ToString().Length == 1)
                {
                    SecTxt.Text = "0" + s.ToString();
                }
                else
                {
                    SecTxt.Text = s.ToString();
                }

            }
            else if (AmPmBtn.IsChecked == true)
            {
                if (AmPmTxt.Text == "AM")
                {
                    AmPmTxt.Text = "PM";
                }
                else
                {
                    AmPmTxt.Text = "AM";
                }
            }
        }

        #endregion

        #region SetTime

        public void SetTime(DateTime time)
        {
            // Converts the 24-hour value to 12-hour: 14 % 12 is 2, while both 0 and 12 give 0,
            // which is shown as 12. For 14:05 the fields become 02, 05 and PM; seconds are left
            // unchanged.
            int h = time.Hour % 12;
            if (h == 0)
                h = 12;
            int m = time.Minute;
            // The invariant culture yields AM or PM, the same texts the step buttons toggle
            // between and GetTime parses.
            string s = time.ToString("tt", System.Globalization.CultureInfo.InvariantCulture);

            if (h < 10)
            {
                HrTxt.Text = "0" + h.ToString();
            }
            else
            {
                HrTxt.Text = h.ToString();
            }
            if (m < 10)
            {
                MinTxt.Text = "0" + m.ToString();
            }
            else
            {
                MinTxt.Text = m.ToString();
            }

            AmPmTxt.Text = s;

        }

        #endregion

        #region GetTime

        public DateTime GetTime()
        {
            // Only the date part of the current moment is kept; the time comes from the fields.
            DateTime date = DateTime.Now;
            string hourStr = string.Empty;
            string minStr = string.Empty;
            int h = int.Parse(HrTxt.Text);
            int m = int.Parse(MinTxt.Text);
            string ampm = string.Empty;
            string dayStr = string.Empty;
            string monthStr = string.Empty;
            if (date.Day < 10)
            {
                dayStr = "0" + date.Day.ToString();
            }
            else
            {
                dayStr = date.Day.ToString();
            }
            if (date.Month < 10)
            {
                monthStr = date.Month.ToString();
            }
            else
            {
                monthStr = date.Month.ToString();
            }

            if (h < 10)
            {
                hourStr = h.ToString();
            }
            else
            {
                hourStr = h.ToString();
            }
            if (m < 10)
            {
                minStr = "0" + m.ToString();
            }
            else
            {
                minStr = m.ToString();
            }
            // Joins month/day/year with hour:minute:second and the AM/PM text; the seconds text is
            // inserted as typed, so it must be two digits to match ss in the format.
            ampm = monthStr + "/" + dayStr + "/" + date.Year.ToString() + " " + hourStr + ":" + minStr + ":" + SecTxt.Text + " " + AmPmTxt.Text;
            // The en-US culture supplies the AM and PM designators for tt; ParseExact throws a
            // FormatException if the assembled text does not fit the pattern.
            date = DateTime.ParseExact(ampm, "M/d/yyyy h:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            return date;
        }

        #endregion


    }
}
