/*
 * Four status values, with Pending fixed at zero as the default.
 */
namespace SelveNex
{
    public enum ArchiveState
    {
        Pending = 0,
        OK,
        Warning,
        Error
    }
}
