/*
 * Holds the injected desktop client and has no members of its own that use it.
 */
using System.Windows;

using SelveNex.SolterixDesktop;

namespace SelveNex.Services
{
    public class SolterixDesktopService : ISolterixDesktopService {

        private readonly ISolterixDesktopClient _client;
        public SolterixDesktopService(ISolterixDesktopClient client)
        {
            _client = client;
        }
    }
}
