/*
 * Each connection attempt asks the provider for options, builds a new socket from them and
 * attaches every stored topic handler before connecting. When the connection opens within ten
 * seconds, that socket becomes the current one and Connected is raised. A failed attempt disposes
 * the socket and throws. A disconnect of the current socket raises Disconnected and, with
 * AutoReconnect, restarts the retry loop in the background. The library's own reconnection is off,
 * so every reconnect goes through this class. Publishing needs a socket that has connected at
 * least once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using H.Socket.IO.EventsArgs;
using H.WebSockets.Args;
using Newtonsoft.Json;
using SocketIOClient;

namespace Solterix.Socket.Io.Client
{
    /// <summary>
    /// A socket.io client that asks its provider for the connection options before each attempt and
    /// keeps its subscriptions across reconnects. Payloads are JSON written and read by Newtonsoft.
    /// </summary>
    public class SolterixSocketIoClient
    {
        private readonly IConnectionOptionsProvider _optionsProvider;
        /// <summary>
        /// Topic to handler; copied onto each new socket, so subscriptions survive reconnects.
        /// </summary>
        private readonly ConcurrentDictionary<string, Action<SocketIOResponse>> _handlers = new ConcurrentDictionary<string, Action<SocketIOResponse>>();
        /// <summary>
        /// The socket of the last successful attempt; null until the first success.
        /// </summary>
        private SocketIO? _socket;
        /// <summary>
        /// The socket of the latest attempt, set before it connects so Subscribe and Unsubscribe
        /// reach it as well.
        /// </summary>
        private SocketIO? _pending;

        public bool AutoReconnect { get; set; }

        public bool AutoReconnectOnFirstConnect { get; set; }

        /// <summary>
        /// Pause between failed attempts in the retry loop.
        /// </summary>
        public TimeSpan ReconnectDelay { get; set; } = TimeSpan.FromSeconds(1);

        public bool IsConnected => _socket != null && _socket.Connected;

        public string? Id => _socket?.Id;

        public event EventHandler<SocketIoEventEventArgs>? Connected;

        public event EventHandler<WebSocketCloseEventArgs>? Disconnected;

        public SolterixSocketIoClient(IConnectionOptionsProvider optionsProvider)
        {
            _optionsProvider = optionsProvider;
        }

        /// <summary>
        /// Connects; with AutoReconnectOnFirstConnect it retries until a connection is made.
        /// </summary>
        public async Task ConnectAsync()
        {
            if (AutoReconnectOnFirstConnect)
            {
                // The retry loop swallows every error and returns only once connected.
                await RetryConnectAsync();
            }
            else if (!await TryConnectAsync())
            {
                // Reached only when the provider gave no options; a failed connection throws from
                // TryConnectAsync instead.
                throw new InvalidOperationException("No connection options.");
            }
        }

        private async Task RetryConnectAsync()
        {
            while (!IsConnected)
            {
                try
                {
                    // A false result (no options yet) or any exception counts as a failed attempt,
                    // retried after ReconnectDelay.
                    if (await TryConnectAsync()) { return; }
                }
                catch
                {
                }

                await Task.Delay(ReconnectDelay);
            }
        }

        private async Task<bool> TryConnectAsync()
        {
            var options = _optionsProvider.GetConnectionOptions();
            if (options == null) { return false; }

            var uri = new Uri(options.Url);
            var query = HttpUtility.ParseQueryString(uri.Query);
            var socket = new SocketIO(uri.GetLeftPart(UriPartial.Path), new SocketIOOptions
            {
                Reconnection = false,
                ConnectionTimeout = TimeSpan.FromSeconds(5),
                Query = query.AllKeys.Select(key => new KeyValuePair<string, string>(key, query[key])).ToList()
            });

            foreach (var handler in _handlers)
            {
                // Handlers are in place before the connection opens, so no event arriving right
                // after it is missed.
                socket.On(handler.Key, handler.Value);
            }

            var connected = new TaskCompletionSource<bool>();
            // Whichever of connect, error or failed reconnect comes first decides the outcome;
            // TrySet ignores the rest.
            socket.OnConnected += (s, e) => connected.TrySetResult(true);
            socket.OnError += (s, e) => connected.TrySetException(new Exception(e));
            // Bound to this socket so HandleDisconnected can ignore sockets that never became
            // current.
            socket.OnDisconnected += (s, reason) => HandleDisconnected(socket, reason);
            socket.OnReconnectFailed += (s, e) => connected.TrySetResult(false);

            _pending = socket;
            await socket.ConnectAsync();
            // Fails when ten seconds pass without any outcome, or when the outcome left the socket
            // unconnected.
            if (await Task.WhenAny(connected.Task, Task.Delay(TimeSpan.FromSeconds(10))) != connected.Task || !socket.Connected)
            {
                socket.Dispose();
                throw new TimeoutException("Connection to " + uri.GetLeftPart(UriPartial.Path) + " failed.");
            }

            // Set only after a successful connect, so IsConnected and Publish see only sockets
            // that connected.
            _socket = socket;
            Connected?.Invoke(this, new SocketIoEventEventArgs(socket.Id, socket.Namespace));
            return true;
        }

        private void HandleDisconnected(SocketIO socket, string reason)
        {
            // Ignores disconnects of replaced or failed sockets.
            if (socket != _socket) { return; }

            Disconnected?.Invoke(this, new WebSocketCloseEventArgs(reason));

            if (AutoReconnect)
            {
                // Not awaited, so the disconnect handler returns at once while reconnecting goes
                // on in the background.
                Task.Run(RetryConnectAsync);
            }
        }

        public void Subscribe(string topic, Action handler)
        {
            Subscribe(topic, response => handler());
        }

        public void Subscribe<T>(string topic, Action<T> handler) where T : class
        {
            // Reads the message's first argument as raw JSON and deserializes it into T with
            // Newtonsoft.
            Subscribe(topic, response => handler(JsonConvert.DeserializeObject<T>(response.GetValue(0).GetRawText())!));
        }

        private void Subscribe(string topic, Action<SocketIOResponse> handler)
        {
            // The indexer replaces any earlier handler for the topic, so each topic keeps one
            // handler.
            _handlers[topic] = handler;
            _pending?.On(topic, handler);
        }

        public void Unsubscribe(string topic)
        {
            _handlers.TryRemove(topic, out _);
            _pending?.Off(topic);
        }

        public Task PublishAsync(string topic)
        {
            // Needs a socket that has connected at least once; _socket is null before that.
            return _socket!.EmitAsync(topic);
        }

        public Task PublishAsync(string topic, object data)
        {
            using (var document = System.Text.Json.JsonDocument.Parse(JsonConvert.SerializeObject(data)))
            {
                // Newtonsoft writes the JSON that the socket library takes as a System.Text.Json
                // element; Clone keeps the element valid after the document is disposed.
                return _socket!.EmitAsync(topic, document.RootElement.Clone());
            }
        }
    }
}
