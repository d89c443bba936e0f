// Stand-in for the SOLTERIX appliance client (Solterix.Appliance.Api): the appliance server can't be had, so a local store under the user's data folder does its work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Solterix.Appliance.Api.Types;

namespace Solterix.Appliance.Api
{
    public class ImportInternetMail_V2Response
    {
        public string TransactionId { get; set; }
        public string MailDepotPolicyName { get; set; }
    }

    public class ApplianceClient
    {
        private readonly object storeLock = new object();

        public ApplianceClient(string storePath = null)
        {
            StorePath = storePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SOLTERIX Outlook Addin", "appliance");
        }

        public string StorePath { get; }

        /// <summary>
        /// Archives the mail under a new transaction id (archive/&lt;id&gt;.eml, its ACL beside it in
        /// &lt;id&gt;.acl). The local store has no MailDepot policies, so no policy name comes back.
        /// </summary>
        public ImportInternetMail_V2Response ImportInternetMail_V2(FileInfo mailFile, List<string> acl, int mode)
        {
            var transactionId = Guid.NewGuid().ToString("N");
            var archive = Directory.CreateDirectory(Path.Combine(StorePath, "archive")).FullName;
            mailFile.CopyTo(Path.Combine(archive, transactionId + ".eml"));
            File.WriteAllLines(Path.Combine(archive, transactionId + ".acl"), acl);
            return new ImportInternetMail_V2Response { TransactionId = transactionId };
        }

        public Task<DomainListEntry> AddDomainListEntryAsync(DomainListEntry entry, bool overwrite) =>
            Task.Run(() => AddEntry("domainlist.json", entry, e => e.SenderDomain, overwrite));

        public Task<AddressListEntry> AddAddressListEntryAsync(AddressListEntry entry, bool overwrite) =>
            Task.Run(() => AddEntry("addresslist.json", entry, e => e.SenderAddress, overwrite));

        /// <summary>
        /// An entry with Id -1 gets the next free id. An entry for a sender already listed replaces
        /// it when overwrite is set; else the listed one stays and is answered.
        /// </summary>
        private T AddEntry<T>(string fileName, T entry, Func<T, string> sender, bool overwrite) where T : ListEntry
        {
            lock (storeLock)
            {
                var path = Path.Combine(StorePath, fileName);
                var entries = File.Exists(path) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path)) : new List<T>();
                var listed = entries.FirstOrDefault(e => string.Equals(sender(e), sender(entry), StringComparison.OrdinalIgnoreCase));
                if (listed != null && !overwrite)
                {
                    return listed;
                }
                entries.Remove(listed);
                if (entry.Id < 0)
                {
                    entry.Id = listed?.Id ?? entries.Select(e => e.Id).DefaultIfEmpty(0).Max() + 1;
                }
                entries.Add(entry);
                Directory.CreateDirectory(StorePath);
                File.WriteAllText(path, JsonConvert.SerializeObject(entries, Formatting.Indented));
                return entry;
            }
        }
    }

    /// <summary>The users known to the session.</summary>
    public class UserStore
    {
        public List<User> Users { get; } = new List<User>();

        public User GetUser(long id) => Users.FirstOrDefault(u => u.Id == id);
    }
}
