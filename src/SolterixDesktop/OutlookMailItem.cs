using Microsoft.Office.Interop.Outlook;
using System;

namespace SelveNex.SolterixDesktop
{
    /// <summary>
    /// Represents a Outlook MailItem that is exchanged with the SOLTERIX Desktop.
    /// </summary>
    public class OutlookMailItem
    {
        /// <summary>
        /// Gets or sets the Outlook MailItem EntryID.
        /// </summary>
        public string EntryId { get; set; }

        /// <summary>
        /// Gets or sets the state of the item.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the sender address.
        /// </summary>
        public string SenderAddress { get; set; }

        /// <summary>
        /// Constructs a OutlookMailItem from a Outlook MailItem.
        /// </summary>
        public static OutlookMailItem FromOutlookItem(MailItem mailItem)
        {
            // CreationTime is used as Date, and State is not set here, so it stays 0.
            return new OutlookMailItem
            {
                EntryId = mailItem.EntryID,
                Date = mailItem.CreationTime,
                Subject = mailItem.Subject,
                SenderAddress = mailItem.SenderEmailAddress
            };
        }
    }
}
