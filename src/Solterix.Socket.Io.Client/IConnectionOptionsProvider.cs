namespace Solterix.Socket.Io.Client
{
    public interface IConnectionOptionsProvider
    {
        /// <summary>
        /// Asked before each connection attempt; null when no connection can be made yet.
        /// </summary>
        ConnectionOptions? GetConnectionOptions();
    }
}
