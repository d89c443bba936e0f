/*
 * Carries the desktop program's process id, which arrives with its process-info event.
 */
namespace SelveNex.SolterixDesktop
{
    public class ProcessInfo
    {
        public int ProcessId { get; set; }
    }
}
