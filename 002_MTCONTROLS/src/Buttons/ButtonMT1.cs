/*
 * A WPF button that loads its own style from a XAML resource dictionary built into the same
 * assembly. It can rebuild its content as an optional small icon followed by optional bold,
 * optionally coloured text. The constructor installs the dictionary as the button's resources and
 * applies the style. ChangeContent can then be called any number of times, and each call replaces
 * whatever content the button held.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows;

namespace MT_CONTROLS.Buttons
{
    public class ButtonMT1 : Button
    {

        public ButtonMT1()
        {
            ResourceDictionary Dict = new ResourceDictionary();
            // The relative URI is built from the name of the assembly that defines this type, so
            // the XAML must sit at Controls/Buttons/ButtonMT1.xaml inside that assembly.
            Dict.Source = new System.Uri("/" +
                             this.GetType().Assembly.GetName().Name +
                              ";component/" +
                              "Controls/" +
                              "Buttons/" +
                              "ButtonMT1.xaml", UriKind.Relative);
            this.Resources = Dict;

            this.Style = (Style)Dict["MyButtonStyle1"];
        }

        /// <summary>
        /// Passing null or empty skips the matching part. With both image and text empty, the
        /// button is left showing an empty horizontal panel.
        /// </summary>
        public void ChangeContent(string text, string color_text, string image)
        {
            StackPanel sp = new StackPanel();
            sp.HorizontalAlignment = HorizontalAlignment.Left;
            sp.Orientation = Orientation.Horizontal;

            if (!string.IsNullOrEmpty(image))
            {
                Image Im1 = new Image();
                Im1.BeginInit();
                Im1.Source = new BitmapImage(new Uri(@"Resurces/" + image, UriKind.Relative));
                Im1.Stretch = Stretch.Fill;
                Im1.Height = 20;
                Im1.Width = 20;
                Im1.HorizontalAlignment = HorizontalAlignment.Left;
                Im1.EndInit();
                sp.Children.Add(Im1);
            }

            if (!string.IsNullOrEmpty(text))
            {
                TextBlock b1 = null;

                b1 = new TextBlock();
                b1.Inlines.Add(new Bold(new Run(text)));
                b1.Margin = new Thickness(5, 0, 50, 0);
                b1.VerticalAlignment = VerticalAlignment.Center;
                
                b1.FontSize = 12;
                
                if (!string.IsNullOrEmpty(color_text))
                {
                    // BrushConverter parses names such as "Red" or hex forms such as "#FF0000".
                    // Text it cannot parse throws here, after the image has already been added to
                    // the panel.
                    b1.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(color_text);
                }
               
                b1.TextWrapping = TextWrapping.Wrap;

                sp.Children.Add(b1);
            }
            this.Content = sp;
        }



        /// <summary>
        /// Wraps the inherited IsPressed, whose setter is protected, so outside code can read or
        /// force the pressed state.
        /// </summary>
        public bool Is_Pressed
        {
            get { return IsPressed; }
            set { IsPressed = value; }
        }


    }
}
