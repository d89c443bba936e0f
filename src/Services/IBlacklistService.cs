/*
 * Puts a set of sender addresses on the blacklist.
 */
using System.Collections.Generic;

namespace SelveNex.Services
{
    public interface IBlacklistService
    {
        void AddSenderAddressesToBlacklist(HashSet<string> senderAddresses);
    }
}
