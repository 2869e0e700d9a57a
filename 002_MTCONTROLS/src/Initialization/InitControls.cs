/*
 * Builds a resource dictionary sourced from Styles/MT_STYLE1.xaml inside the assembly that holds
 * this class, using a relative component URI made from the assembly name; on any exception sErr
 * receives the message instead.
 */
using System;
using System.Windows;

namespace MT_CONTROLS.Initialization
{
    public class InitControls
    {
        public ResourceDictionary InitWindowStyle(out string sErr)
        {
            ResourceDictionary reDic = null;
            sErr = string.Empty;
            try
            {
                reDic = new ResourceDictionary();
                    reDic.Source = new Uri("/" + this.GetType().Assembly.GetName().Name + ";component/Styles/MT_STYLE1.xaml", UriKind.Relative);
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }

            return reDic;
        }
    }
}
