/*
 * An editable combo box that works as an autocomplete text box over a collection of strings. Once
 * the template is applied, typing in the inner text box rebuilds the drop-down from suggestions
 * that start with the typed text, with the matched part highlighted. A double-click lists the
 * whole collection up to a cap. Whenever the typed text or a picked entry equals a suggestion,
 * ignoring case, that suggestion string is put into DataContext, which is how the chosen value
 * leaves the control. AutoCompleteEntry is the item type: it keeps the full suggestion next to its
 * formatted display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using TASK_MANAGER;

namespace MT_CONTROLS.Controls.ComboBoxes
{
    public class AutoCompleteTextBoxMT : ComboBox
    {
        stringCollection autoSuggestionList = new stringCollection();

        public AutoCompleteTextBoxMT()
        {
            ResourceDictionary Dict = new ResourceDictionary();
            Dict.Source = new System.Uri("/" +
                             this.GetType().Assembly.GetName().Name +
                              ";component/" +
                              "Controls/" +
                              "ComboBoxes/" +
                              "AutoCompleteTextBoxMT.xaml", UriKind.Relative);
            this.Resources = Dict;
            // Turns off the combo box's own prefix matching, so only textBox_TextChanged decides
            // which items are shown.
            this.IsTextSearchEnabled = false;
        }

       

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // PART_EditableTextBox exists only in an editable template. Without it, no handler is
            // wired and the control acts as a plain combo box.
            TextBox tb = this.Template.FindName("PART_EditableTextBox", this) as TextBox;

            if (tb != null)
            {
                
                tb.AutoWordSelection = false;
                tb.TextChanged += new TextChangedEventHandler(textBox_TextChanged);
                this.SelectionChanged += new SelectionChangedEventHandler(AutoCompleteTextBoxMT_SelectionChanged);
                

            
                this.MouseDoubleClick+=new System.Windows.Input.MouseButtonEventHandler(AutoCompleteTextBoxMT_MouseDoubleClick);
            }
        }
        /// <summary>
        /// Set static list of names
        /// </summary>
        public stringCollection AutoSuggestionList
        {
            get { return autoSuggestionList; }
            set { autoSuggestionList = value; }
        }

        string FilterCode = string.Empty;
        string FilterName = string.Empty;

        public string FILTER
        {
            get { return FilterCode; }
            set { FilterCode = value; }
        }

        public string FILTER_NAME
        {
            get { return FilterName; }
            set { FilterName = value; }
        }

        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.AutoWordSelection = false;


            // The list is rebuilt when the caret is not at the start or when the box is empty.
            // With empty text, the items are cleared and none are added, so the drop-down closes
            // below.
            if (tb.SelectionStart != 0|| tb.Text.Length==0)
            {
                this.Items.Clear();
                if (!string.IsNullOrEmpty(tb.Text))
                {
                    foreach (string s in autoSuggestionList)
                    {
                        if (s.StartsWith(tb.Text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Example: with typed "al" and suggestion "Alpine", bold is "Al",
                            // taken from the suggestion's own casing, and unbold is "pine".
                            string unbold = s.Substring(tb.Text.Length);
                            string bold = s.Substring(0, tb.Text.Length);
                            AutoCompleteEntry ace = new AutoCompleteEntry(s, bold, unbold);
                            this.Items.Add(ace);
                        }

                        // An exact match, ignoring case, becomes the value. The loop keeps going,
                        // so a later suggestion that differs only in case overrides an earlier
                        // one.
                        if (s.ToUpper() == tb.Text.ToUpper())
                        {
                            this.DataContext = s;
                        }

                    }
                }
            }


            // Opens the drop-down only when at least one suggestion matched, and closes it
            // otherwise.
            this.IsDropDownOpen = this.HasItems;
            tb.Focus();

            //Обходное решение  для назначения позиции курсора
            tb.SelectionStart = tb.Text.Length;
        }


        void AutoCompleteTextBoxMT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null) return;
            if (e.AddedItems.Count == 0) return;

            // Only the first added item is used. Its Text is mapped back to the equal suggestion,
            // so DataContext gets the collection's string rather than the entry object.
            AutoCompleteEntry ace = e.AddedItems[0] as AutoCompleteEntry;

            foreach (string s in autoSuggestionList)
            {
                if (s.ToUpper() == ace.Text.ToUpper())
                {
                    this.DataContext = s;
                    break;
                }
            }
        }


        void AutoCompleteTextBoxMT_MouseDoubleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Items.Clear();

            int i = 0;
            foreach (string s in autoSuggestionList)
            {
                // The check comes before adding, so counts 0 through 200 are added, giving at most
                // 201 entries.
                if (i > 200)
                {
                    break;
                }

                string bold = s;


                string unbold = string.Empty;
                // The empty string goes in the bold slot and the suggestion in the plain slot, so
                // the whole suggestion is shown in normal weight.
                AutoCompleteEntry ace = new AutoCompleteEntry(s, unbold, bold);
                this.Items.Add(ace);

                i++;
            }

            this.IsDropDownOpen = this.HasItems;
        }



    }




    /// <summary>
    /// Its display is a bold royal-blue run followed by a plain run, while Text keeps the full
    /// suggestion used for matching.
    /// </summary>
    public class AutoCompleteEntry : ComboBoxItem
    {
        TextBlock tbEntry;
        string text;

        /// <summary>
        /// lut is stored as Text. bold and unbold only shape the display and are not checked
        /// against lut.
        /// </summary>
        public AutoCompleteEntry(string lut, string bold, string unbold)
        {
            text = lut;
            tbEntry = new TextBlock();
            tbEntry.Inlines.Add(new Run { Text = bold, FontWeight = FontWeights.Bold, Foreground=new SolidColorBrush(Colors.RoyalBlue) });
            tbEntry.Inlines.Add(new Run { Text = unbold });
            this.Content = tbEntry;


        }

        public void ChangeContent()
        {
            TextBlock tb = this.Content as TextBlock;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

    }
}
