/*
 * Keeps a socket.io connection to the locally running desktop program and turns add-in actions
 * into published events. The constructor builds the client, hooks connect and disconnect events,
 * and registers built-in subscriptions. It then starts connecting with auto-reconnect on a pool
 * thread, so construction returns before any connection exists. The URL comes from
 * GetConnectionOptions, which reads the desktop settings on every call. Received process info is
 * kept to grant the desktop process foreground rights before window commands. Dialog-closed events
 * close the matching add-in forms. Publish calls are not awaited here.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

using H.Socket.IO.EventsArgs;
using H.WebSockets.Args;

using Microsoft.Extensions.DependencyInjection;

using Solterix.Socket.Io.Client;

using SelveNex.Forms;
using SelveNex.Services.MailArchiving;
using SelveNex.Utils;

using Serilog;


namespace SelveNex.SolterixDesktop
{
    public class SolterixDesktopClient : ISolterixDesktopClient, IConnectionOptionsProvider
    {
        private static readonly ILogger _log = App.GetLogger<SolterixDesktopClient>();

        /// <summary>
        /// The socket.io client.
        /// </summary>
        private SolterixSocketIoClient? _client;

        /// <inheritdoc/>
        public bool IsConnected => _client != null && _client.IsConnected;

        /// <summary>
        /// Holds the latest info received and is null until the desktop program sends one; while it
        /// is null, granting foreground rights is skipped.
        /// </summary>
        public ProcessInfo? SolterixDesktopProcessInfo { get; private set; }

        #region Event connected

        /// <inheritdoc/>
        public event EventHandler? Connected;

        /// <summary>
        /// Raises <see cref="Connected"/> event.
        /// </summary>
        protected virtual void OnConnected(SocketIoEventEventArgs ea)
        {
            _log.Information("Connected to SOLTERIX Desktop with Id: {Id}", _client!.Id);
            Connected?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Event disconnected

        /// <inheritdoc/>
        public event EventHandler? Disconnected;

        /// <summary>
        /// Raises <see cref="Disconnected"/> event.
        /// </summary>
        protected virtual void OnDisconnected(WebSocketCloseEventArgs ea)
        {
            _log.Warning("Disconnected from SOLTERIX Desktop. {Reason}", ea.Reason);
            Disconnected?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        public SolterixDesktopClient()
        {
            CreateSocketIoClient();
        }

        private void CreateSocketIoClient()
        {
            _log.Debug("Create socket io client ...");

            // If building the socket client throws, the error is logged and _client stays null, so
            // IsConnected reports false.
            try
            {
                // This instance is passed as the options provider, so the socket client takes its
                // URL from GetConnectionOptions.
                _client = new SolterixSocketIoClient(this)
                {
                    AutoReconnect = true,
                    AutoReconnectOnFirstConnect = true
                };

                _client.Connected += (s, e) => OnConnected(e);
                _client.Disconnected += (s, e) => OnDisconnected(e);

                // The handlers are registered before the connection loop starts.
                RegisterEventSubscriptions();

                // Connecting runs off the calling thread, and errors from the loop are logged
                // rather than reaching the constructor.
                Task.Run(async () =>
                {
                    try
                    {
                        _log.Debug("Connection loop started ...");
                        await _client.ConnectAsync();
                        _log.Debug("Connection loop finished");
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex, "Error while async connecting SOLTERIX Desktop. {Message}", ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Error while connecting SOLTERIX Desktop. {Message}", ex.Message);
            }
        }

        public ConnectionOptions? GetConnectionOptions()
        {
            var config = SolterixDesktopApplication.ServiceConfig;
            if (string.IsNullOrEmpty(config.AuthToken)) { return null; }

            return new ConnectionOptions
            {
                Url = $"http://127.0.0.1:{config.ApiPort}/?authToken={config.AuthToken}"
            };
        }

        private void RegisterEventSubscriptions()
        {
            _log.Debug("Subscribe for events from SOLTERIX Desktop");

            // Overwrites the stored info each time the event arrives.
            _client!.Subscribe<ProcessInfo>(SocketIoListenEventName.ProcessInfo, processInfo =>
            {
                SolterixDesktopProcessInfo = processInfo;
            });

            _client.Subscribe(SocketIoListenEventName.AddressBlacklistDialogClosed, () =>
            {
                SenderBlacklistForm.CloseInstanceDialog();
            });

            _client.Subscribe(SocketIoListenEventName.MailArchiveDialogClosed, () =>
            {
                ArchiveMailsForm.CloseInstanceDialog();
            });
        }

        /// <summary>
        /// Forwards to the socket client so other services, such as mail archiving, can handle
        /// desktop events.
        /// </summary>
        public void Subscribe(string topic, Action handler)
        {
            _client!.Subscribe(topic, handler);
        }

        public void Subscribe<T>(string topic, Action<T> handler) where T : class
        {
            _client!.Subscribe(topic, handler);
        }

        public void Unsubscribe(string topic)
        {
            _client!.Unsubscribe(topic);
        }

        /// <summary>
        /// AllowSetForegroundWindow lets the desktop process bring its window to the front, which
        /// Windows otherwise restricts. It is called just before the commands that show or move
        /// that window.
        /// </summary>
        private void AllowSolterixDesktopAsForegroundProcess()
        {
            if (SolterixDesktopProcessInfo != null)
            {
                User32Invoke.AllowSetForegroundWindow(SolterixDesktopProcessInfo.ProcessId);
            }
        }

        public void ShowMainWindow(Rectangle? bounds)
        {
            AllowSolterixDesktopAsForegroundProcess();
            SendWindowCommand(SocketIoEventName.ShowMainWindow, bounds);
        }

        public void HideMainWindow()
        {
            // The returned task is discarded, so publish errors are not observed here.
            _client!.PublishAsync(SocketIoEventName.HideMainWindow);
        }

        public void ToggleMainWindow(Rectangle? bounds = default)
        {
            AllowSolterixDesktopAsForegroundProcess();
            SendWindowCommand(SocketIoEventName.ToggleMainWindow, bounds);
        }

        /// <summary>
        /// Only sends the request; any reply comes back as a separate incoming event.
        /// </summary>
        public void GetMainWindowPosition()
        {
            _client!.PublishAsync(SocketIoEventName.GetMainWindowPosition);
        }

        public void SetMainWindowPosition(Rectangle bounds)
        {
            AllowSolterixDesktopAsForegroundProcess();
            SendWindowCommand(SocketIoEventName.SetMainWindowPosition, bounds);
        }

        /// <summary>
        /// Null bounds are sent as a null Bounds value.
        /// </summary>
        private void SendWindowCommand(string topic, Rectangle? bounds = null)
        {
            var eventArgs = new AppWindowEventArgs
            {
                Bounds = WindowBounds.FromRectangle(bounds)
            };

            _client!.PublishAsync(topic, eventArgs);
        }

        public void ShowAddressBlacklistDialog(Rectangle bounds, System.Collections.Generic.List<string> addresses)
        {
            var eventArgs = new AddressBlacklistDialogEventArgs
            {
                Bounds = WindowBounds.FromRectangle(bounds),
                Addresses = addresses
            };

            _client!.PublishAsync(SocketIoEventName.ShowAddressBlacklistDialog, eventArgs);
        }

        public void ShowMailArchivingDialog(Rectangle bounds)
        {
            // The service is resolved from the app's provider at call time, and its MailItems must
            // already have been set by ArchiveMessages.
            var mailArchivingService = App.Provider.GetRequiredService<IMailArchivingService>();

            var mailArchivingEventArgs = new MailArchivingEventArgs
            {
                Bounds = WindowBounds.FromRectangle(bounds),
                Mails = mailArchivingService.MailItems!
            };

            _client!.PublishAsync(SocketIoEventName.ShowMailArchiveDialog, mailArchivingEventArgs);
        }

        /// <summary>
        /// Called from the archiving loop's pool thread once per exported mail.
        /// </summary>
        public void MailItemExported(MailItemExportedEventArgs eventData)
        {
            _client!.PublishAsync(SocketIoEventName.MailItemExported, eventData);
        }

        public void MailExportedFinished(MailItemExportFinishedEventArgs eventData)
        {
            _client!.PublishAsync(SocketIoEventName.MailItemExportFinished, eventData);
        }
    }
}
