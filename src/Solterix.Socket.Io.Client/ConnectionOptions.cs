namespace Solterix.Socket.Io.Client
{
    public class ConnectionOptions
    {
        /// <summary>
        /// The server url, with its query (e.g. the auth token).
        /// </summary>
        public string Url { get; set; }
    }
}
