/*
 * Connects to the SOLTERIX Desktop program: it reports and signals the connection state and binds
 * handlers to topics. It also sends requests for its main window and dialogs and reports exported
 * mail items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelveNex.SolterixDesktop
{
    /// <summary>
    /// The connection to the SOLTERIX Desktop program.
    /// </summary>
    public interface ISolterixDesktopClient
    {
        bool IsConnected { get; }

        event EventHandler? Connected;

        event EventHandler? Disconnected;

        /// <summary>
        /// For topics without a payload; the generic overload passes the handler a payload read as
        /// T.
        /// </summary>
        void Subscribe(string topic, Action handler);

        void Subscribe<T>(string topic, Action<T> handler) where T : class;

        void Unsubscribe(string topic);

        void ShowMainWindow(Rectangle? bounds);

        void HideMainWindow();

        /// <summary>
        /// Bounds is optional here, unlike in ShowMainWindow.
        /// </summary>
        void ToggleMainWindow(Rectangle? bounds = default);

        void GetMainWindowPosition();

        void SetMainWindowPosition(Rectangle bounds);

        void ShowAddressBlacklistDialog(Rectangle bounds, List<string> addresses);

        void ShowMailArchivingDialog(Rectangle bounds);

        void MailItemExported(MailItemExportedEventArgs eventData);

        void MailExportedFinished(MailItemExportFinishedEventArgs eventData);
    }
}
