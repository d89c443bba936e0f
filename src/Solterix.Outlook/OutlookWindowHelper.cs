using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace Solterix.Outlook
{
    public static class OutlookWindowHelper
    {
        /// <summary>
        /// The window of the active Outlook explorer, else the active window of the application.
        /// </summary>
        public static IWin32Window? ActiveWindow
        {
            get
            {
                var module = ADXAddinModule.CurrentInstance;
                var hWnd = module == null ? IntPtr.Zero : module.GetOutlookWindowHandle((module.HostApplication as _Application)?.ActiveExplorer());
                return hWnd != IntPtr.Zero ? new Win32Window(hWnd) : Win32Window.ActiveWindow();
            }
        }

        /// <summary>
        /// Gets the handle of the open window that shows the given Outlook explorer, or IntPtr.Zero.
        /// </summary>
        public static IntPtr GetOutlookWindowHandle(this ADXAddinModule module, object? window)
        {
            var caption = (window as _Explorer)?.Caption;
            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => caption != null && f.Text == caption);
            return form?.Handle ?? IntPtr.Zero;
        }
    }
}
