// Stand-in for H.Socket.IO and H.WebSockets (not served): the event-args types that the add-in's
// socket.io client raises on connect and disconnect.
using System;

namespace H.Socket.IO.EventsArgs
{
    public class SocketIoEventEventArgs : EventArgs
    {
        public string Value { get; }

        public string Namespace { get; }

        public SocketIoEventEventArgs(string value, string @namespace)
        {
            Value = value;
            Namespace = @namespace;
        }
    }
}

namespace H.WebSockets.Args
{
    public class WebSocketCloseEventArgs : EventArgs
    {
        public string Reason { get; }

        public WebSocketCloseEventArgs(string reason)
        {
            Reason = reason;
        }
    }
}
