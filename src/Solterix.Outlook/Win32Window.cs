using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solterix.Outlook
{
    /// <summary>
    /// A window handle with the queries the add-in needs, answered by Windows Forms.
    /// </summary>
    public class Win32Window : IWin32Window
    {
        public IntPtr Handle { get; }

        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// The active window of the application, or null when none is active.
        /// </summary>
        public static Win32Window? ActiveWindow()
        {
            var form = Form.ActiveForm;
            return form == null ? null : new Win32Window(form.Handle);
        }

        public static Screen ScreenOfWindow(IntPtr handle)
        {
            return Screen.FromHandle(handle);
        }

        public ShowWindowCommands GetWindowState()
        {
            switch ((Control.FromHandle(Handle) as Form)?.WindowState)
            {
                case FormWindowState.Minimized:
                    return ShowWindowCommands.ShowMinimized;
                case FormWindowState.Maximized:
                    return ShowWindowCommands.Maximize;
                default:
                    return ShowWindowCommands.ShowNormal;
            }
        }

        public Rectangle GetWindowBounds()
        {
            return Control.FromHandle(Handle)?.Bounds ?? Rectangle.Empty;
        }
    }
}
