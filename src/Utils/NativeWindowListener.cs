/*
 * Hooks an existing native window by its handle and raises WindowPositionChanged for every move or
 * size message it receives. Both messages raise the same event, so a handler cannot tell a move
 * from a resize.
 */
using System;
using System.Windows.Forms;

namespace SelveNex.Utils
{
    internal class NativeWindowListener : NativeWindow
    {
        public event EventHandler<EventArgs> WindowPositionChanged;

        protected virtual void OnWindowPositionChanged()
        {
            WindowPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        private const int WM_MOVE = 0x3;
        private const int WM_SIZE = 0x5;

        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                case WM_MOVE:
                    OnWindowPositionChanged();
                    break;

                case WM_SIZE:
                    OnWindowPositionChanged();
                    break;
            }
            // Passing each message on keeps the window's own handling intact; without it the
            // window would stop moving and sizing normally.
            base.WndProc(ref msg);
        }

        public static NativeWindowListener FromHandle(IntPtr handle)
        {
            var window = new NativeWindowListener();
            // The listener gets the window's messages only after its handle is assigned here.
            window.AssignHandle(handle);
            return window;
        }
    }
}
