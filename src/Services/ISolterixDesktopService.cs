/*
 * Declares no members; it only names a service type.
 */
namespace SelveNex.Services
{
    public interface ISolterixDesktopService
    {
    }
}
