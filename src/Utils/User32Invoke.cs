/*
 * Declares the Win32 call that lets a given process bring its window to the foreground.
 */
using System.Runtime.InteropServices;

namespace SelveNex.Utils
{
    public static class User32Invoke
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool AllowSetForegroundWindow(int dwProcessId);
    }
}
