// Stand-in for LumiSoft.Net mail parsing (LumiSoft.Net.Mail): the header members that OutlookMailImporter reads, parsed by MimeKit.
using System;
using System.Collections.Generic;
using System.Linq;
using MimeKit;
using MimeKit.Utils;

namespace LumiSoft.Net.Mail
{
    public class Mail_t_Address { }

    public class Mail_t_Mailbox : Mail_t_Address
    {
        public Mail_t_Mailbox(string displayName, string address) { DisplayName = displayName; Address = address; }
        public string DisplayName { get; }
        public string Address { get; }
    }

    public class Mail_t_Group : Mail_t_Address
    {
        public Mail_t_Group(string displayName, List<Mail_t_Mailbox> members) { DisplayName = displayName; Members = members; }
        public string DisplayName { get; }
        public List<Mail_t_Mailbox> Members { get; }
    }

    /// <summary>A header that is absent reads as null (Date: DateTime.MinValue); a Date that can't be parsed throws.</summary>
    public class Mail_Message : IDisposable
    {
        private readonly MimeMessage message;

        private Mail_Message(MimeMessage message) { this.message = message; }

        public static Mail_Message ParseFromFile(string file) => new Mail_Message(MimeMessage.Load(file));

        public DateTime Date
        {
            get
            {
                var value = message.Headers[HeaderId.Date];
                if (value == null)
                {
                    return DateTime.MinValue;
                }
                if (!DateUtils.TryParse(value, out var date))
                {
                    throw new FormatException("Invalid Date header: " + value);
                }
                return date.LocalDateTime;
            }
        }

        public string MessageID => message.Headers[HeaderId.MessageId];

        public Mail_t_Mailbox Sender => message.Sender == null ? null : ToMailbox(message.Sender);

        public List<Mail_t_Mailbox> From => message.Headers.Contains(HeaderId.From) ? message.From.Mailboxes.Select(ToMailbox).ToList() : null;

        public List<Mail_t_Address> To => ToList(HeaderId.To, message.To);

        public List<Mail_t_Address> Cc => ToList(HeaderId.Cc, message.Cc);

        public List<Mail_t_Address> Bcc => ToList(HeaderId.Bcc, message.Bcc);

        public void Dispose() => message.Dispose();

        private List<Mail_t_Address> ToList(HeaderId header, InternetAddressList list) =>
            message.Headers.Contains(header) ? list.Select(ToAddress).ToList() : null;

        private static Mail_t_Address ToAddress(InternetAddress address) => address is GroupAddress group
            ? new Mail_t_Group(group.Name, group.Members.Mailboxes.Select(ToMailbox).ToList())
            : (Mail_t_Address)ToMailbox((MailboxAddress)address);

        private static Mail_t_Mailbox ToMailbox(MailboxAddress mailbox) => new Mail_t_Mailbox(mailbox.Name, mailbox.Address);
    }
}
