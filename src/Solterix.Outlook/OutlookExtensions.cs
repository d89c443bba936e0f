using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using SelveNex.SolterixDesktop;

namespace Solterix.Outlook
{
    public static class OutlookExtensions
    {
        /// <summary>
        /// The mail items of the selection; other items are skipped.
        /// </summary>
        public static IEnumerable<MailItem> GetSelectedMailItems(this Selection selection)
        {
            for (int i = 1; i <= selection.Count; i++)
            {
                if (selection[i] is MailItem mailItem)
                {
                    yield return mailItem;
                }
            }
        }

        /// <summary>
        /// The mails of the folder, and of all its sub-folders when includeSubFolders is set.
        /// </summary>
        public static List<OutlookMailItem> GetSelectedMails(this MAPIFolder folder, bool includeSubFolders)
        {
            var mails = new List<OutlookMailItem>();
            var items = folder.Items;
            for (int i = 1; i <= items.Count; i++)
            {
                if (items[i] is MailItem mailItem)
                {
                    mails.Add(OutlookMailItem.FromOutlookItem(mailItem));
                }
            }

            if (includeSubFolders)
            {
                for (int i = 1; i <= folder.Folders.Count; i++)
                {
                    mails.AddRange(folder.Folders[i].GetSelectedMails(true));
                }
            }

            return mails;
        }
    }
}
