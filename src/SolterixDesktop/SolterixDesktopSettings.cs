/*
 * Holds the desktop program's settings as read from its settings.json; ApiPort and AuthToken form
 * the connection URL.
 */
namespace SelveNex.SolterixDesktop
{
    public class SolterixDesktopSettings
    {
        public string ExeFilename { get; set; }
        public int ApiPort { get; set; }
        public string AuthToken { get; set; }
    }
}
