/*
 * Holds the mail items waiting to be archived and archives a given list of mails.
 */
using System.Collections.Generic;

using SelveNex.SolterixDesktop;

namespace SelveNex.Services.MailArchiving
{
    public interface IMailArchivingService
    {
        List<OutlookMailItem>? MailItems { get; set; }

        void ArchiveMessages(List<OutlookMailItem> mails);
    }
}
