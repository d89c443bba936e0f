/*
 * Lists the event names used on the socket.io link to the desktop program. SocketIoEventName holds
 * the topics this add-in publishes, and SocketIoListenEventName holds the topics it subscribes to.
 * Each string must match the desktop program's name exactly, because the topic text is all that
 * pairs a publish with its handler.
 */
namespace SelveNex.SolterixDesktop
{
    public static class SocketIoEventName
    {
        public static string ShowMainWindow { get; } = "show-main-window";

        public static string HideMainWindow { get; } = "hide-main-window";

        public static string ToggleMainWindow { get; } = "toggle-main-window";

        public static string GetMainWindowPosition { get; } = "get-main-window-position";

        public static string SetMainWindowPosition { get; } = "set-main-window-position";

        public static string ShowAddressBlacklistDialog { get; } = "show-address-blacklist-dialog";

        public static string ShowMailArchiveDialog { get; } = "show-mail-archiving-dialog";

        public static string MailItemExported { get; } = "mail-item-exported";

        public static string MailItemExportFinished { get; } = "mail-item-export-finished";
    }

    public static class SocketIoListenEventName
    {
        public static string ProcessInfo { get; } = "process-info";

        public static string MainWindowPosition { get; } = "main-window-position";

        /// <summary>
        /// Handled by the desktop client, which closes the matching add-in form when this arrives.
        /// </summary>
        public static string AddressBlacklistDialogClosed { get; } = "address-blacklist-dialog-closed";

        public static string MailArchiveDialogClosed { get; } = "mail-archiving-dialog-closed";

        /// <summary>
        /// Start and stop are subscribed by the mail archiving service itself, not by the client.
        /// </summary>
        public static string StartMailArchiving { get; } = "mail-archiving-start";

        public static string StopMailArchiving { get; } = "mail-archiving-stop";
    }
}
