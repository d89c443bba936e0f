/*
 * Archives one Outlook mail on the appliance and keeps the outcome in its properties. ImportMail
 * saves the mail as a temporary MSG file and converts it to EML. It builds an access list from the
 * current user's primary address plus the header addresses, then sends the file with that list. A
 * policy name in the response gives Warning; otherwise a transaction id gives OK, and any
 * exception gives Error with its message. ImportMail doesn't reset first, so when the response
 * carries neither value, State and ResultMessage keep what an earlier call or Reset left.
 */
using LumiSoft.Net.Mail;
using Microsoft.Office.Interop.Outlook;
using Solterix.Appliance.Api;
using SolterixGuiViews;
using System;
using System.Collections.Generic;
using System.IO;

#nullable enable
namespace SelveNex {
    internal class OutlookMailImporter {

        public ArchiveState State { get; private set; }
        public string ResultMessage { get; private set; }
        public string? TransactionId { get; private set; }
        public string? PolicyName { get; private set; }

        internal OutlookMailImporter() {
            Reset();
        }

        /// <summary>
        /// Called by the constructor; calling it before reusing an instance clears the previous
        /// mail's outcome.
        /// </summary>
        public void Reset() {
            State = ArchiveState.Pending;
            ResultMessage = "";
            TransactionId = null;
            PolicyName = null;
        }

        public void ImportMail(MailItem mail) {
            try {
                string msgFile = Path.GetTempFileName();
                // The EML path is the temp name plus ".eml", e.g. "tmp1A.tmp" becomes
                // "tmp1A.tmp.eml". Both files are deleted in the finally block, and File.Delete
                // does not throw for a file that was never created.
                string emlFile = msgFile + ".eml";
                List<string> acl = new List<string>();

                try {
                    mail.SaveAs(msgFile, OlSaveAsType.olMSG);
                    MessageConverter.ConvertMapiMessageToInternetMessage(msgFile, emlFile);

                    // With no user found, the empty string goes through the same email check
                    // before it can enter the list.
                    string primaryAddress = GetPrimaryAddress();
                    if (SolterixGuiViews.Utils.IsValidEmail(primaryAddress)) {
                        acl.Add(primaryAddress);
                    }

                    AddAclFromMail(emlFile, acl);

                    ImportInternetMail_V2Response result = App.Instance.Client.ImportInternetMail_V2(new FileInfo(emlFile), acl, 5);

                    TransactionId = result.TransactionId;
                    PolicyName = result.MailDepotPolicyName;

                    // The policy name is tested first, so a response carrying both values counts
                    // as a Warning.
                    if (!string.IsNullOrEmpty(PolicyName)) {
                        ResultMessage = I18n.GetTextFormat("NotArchivedDueToPolicy0", PolicyName);
                        State = ArchiveState.Warning;
                    } else if (!string.IsNullOrEmpty(TransactionId)) {
                        ResultMessage = I18n.GetTextFormat("ArchivedWithID0", TransactionId);
                        State = ArchiveState.OK;
                    }
                } finally {
                    File.Delete(msgFile);
                    File.Delete(emlFile);
                }
            } catch (System.Exception ex) {
                State = ArchiveState.Error;
                ResultMessage = ex.Message;
            }
        }

        private string GetPrimaryAddress() {
            Solterix.Appliance.Api.Types.User? user = App.Instance.UserStore.GetUser(App.Instance.UserId);
            if (user != null) {
                return user.PrimaryAddress;
            } else {
                return "";
            }
        }

        /// <summary>
        /// Both failure cases throw, and ImportMail turns the exception into the Error state.
        /// </summary>
        private void AddAclFromMail(string emlFile, List<string> acl) {
            using (var parsedMail = Mail_Message.ParseFromFile(emlFile)) {
                if (parsedMail == null) {
                    throw new System.Exception("Error while loading message: " + emlFile);
                }

                if (!IsValidMessage(parsedMail)) {
                    throw new System.Exception("Invalid mail fromat: " + emlFile);
                }

                AddAclFromMailHeader(parsedMail, acl);
            }
        }

        /// <summary>
        /// A message passes when it has at least one of a date, a message id or a From header; a
        /// message with only a From header passes. A Date read that throws counts as having no
        /// date.
        /// </summary>
        private bool IsValidMessage(Mail_Message message) {
            DateTime date;

            try {
                date = message.Date;
            } catch {
                // datetime is optional => set to min value if not set
                date = DateTime.MinValue;
            }

            return date > DateTime.MinValue || message.MessageID != null || message.From != null;
        }

        /// <summary>
        /// Appends Sender, From, To, Cc and Bcc addresses in that order with no deduplication, so
        /// the user's own address can appear twice.
        /// </summary>
        private void AddAclFromMailHeader(Mail_Message message, List<string> acl) {
            if (message.Sender != null) {
                AddAddressToAcl(acl, message.Sender);
            }

            if (message.From != null) {
                foreach (Mail_t_Mailbox mailbox in message.From) {
                    AddAddressToAcl(acl, mailbox);
                }
            }

            if (message.To != null) {
                foreach (Mail_t_Address address in message.To) {
                    AddAddressToAcl(acl, address);
                }
            }

            if (message.Cc != null) {
                foreach (Mail_t_Address address in message.Cc) {
                    AddAddressToAcl(acl, address);
                }
            }

            if (message.Bcc != null) {
                foreach (Mail_t_Address address in message.Bcc) {
                    AddAddressToAcl(acl, address);
                }
            }
        }

        private void AddAddressToAcl(List<string> acl, Mail_t_Address address) {
            // The exact type is compared, so only plain Mail_t_Mailbox values are added; every
            // other Mail_t_Address type, including subclasses, is skipped.
            if (address.GetType() == typeof(Mail_t_Mailbox)) {
                string emailAddress = ((Mail_t_Mailbox)address).Address;
                if (SolterixGuiViews.Utils.IsValidEmail(emailAddress)) {
                    acl.Add(emailAddress);
                }
            }
        }

    }
}
