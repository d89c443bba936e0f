/*
 * Shows the sender blacklist dialog over the active Outlook window, passing the given addresses
 * sorted with the default string comparer; the service keeps no state.
 */
using System.Collections.Generic;
using System.Linq;

using Solterix.Outlook;

using SelveNex.Forms;

namespace SelveNex.Services
{
    public class BlacklistService : IBlacklistService
    {
        public BlacklistService()
        {
        }

        public void AddSenderAddressesToBlacklist(HashSet<string> senderAddresses)
        {
            SenderBlacklistForm.ShowInstanceDialog(OutlookWindowHelper.ActiveWindow, senderAddresses.OrderBy(x => x));
        }
    }
}
