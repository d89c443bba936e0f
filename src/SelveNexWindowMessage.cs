namespace SelveNex
{
    /// <summary>
    /// The <see cref="SelveNexWindowMessage"/>  class encapsulates the window message contract for all Solterix Outlook Add-Ins.
    /// These messages are used to invoke windows related actions such as callbacks or invokes.
    /// </summary>
    public static class SelveNexWindowMessage
    {
        public const int WM_USER = 0x400;
        /// <summary>
        /// Codes start above WM_USER so they stay clear of system message numbers.
        /// </summary>
        public const int INIT_UI_THREAD = WM_USER + 1;
        public const int INVOKE_METHOD = WM_USER + 2;
    }
}
