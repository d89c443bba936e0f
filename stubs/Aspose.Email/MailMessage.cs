// Stand-in for Aspose.Email (needs a paid key): MailMessage reads MSG (MsgReader) or EML (MimeKit), writes EML (MimeKit) or MSG (MsgKit).
using System;
using System.IO;
using System.Linq;
using MimeKit;
using MsgReader.Outlook;
using Storage = MsgReader.Outlook.Storage;
using RootStorage = OpenMcdf.RootStorage;

namespace Aspose.Email
{
    public class MailMessage : IDisposable
    {
        private readonly MimeMessage _message;

        private MailMessage(MimeMessage message)
        {
            _message = message;
        }

        public static MailMessage Load(string filename)
        {
            using (var stream = File.OpenRead(filename))
            {
                var signature = new byte[8];
                var isMsg = stream.Read(signature, 0, 8) == 8 && BitConverter.ToUInt64(signature, 0) == 0xE11AB1A1E011CFD0;
                stream.Position = 0;
                if (!isMsg)
                    return new MailMessage(MimeMessage.Load(stream));
                using (var msg = new Storage.Message(stream))
                    return new MailMessage(ToMimeMessage(msg));
            }
        }

        private static MimeMessage ToMimeMessage(Storage.Message msg)
        {
            var message = new MimeMessage { Subject = msg.Subject ?? "" };
            if (msg.Sender?.Email != null)
                message.From.Add(new MailboxAddress(msg.Sender.DisplayName, msg.Sender.Email));
            foreach (var recipient in msg.Recipients.Where(r => r.Email != null))
                (recipient.Type == RecipientType.Cc ? message.Cc : recipient.Type == RecipientType.Bcc ? message.Bcc : message.To)
                    .Add(new MailboxAddress(recipient.DisplayName, recipient.Email));
            var date = msg.SentOn ?? msg.ReceivedOn;
            if (date != null)
                message.Date = date.Value;
            if (!string.IsNullOrEmpty(msg.Id))
                message.MessageId = msg.Id;

            var body = new BodyBuilder { TextBody = msg.BodyText, HtmlBody = msg.BodyHtml };
            foreach (var item in msg.Attachments)
            {
                if (item is Storage.Message attached)
                    body.Attachments.Add(new MessagePart { Message = ToMimeMessage(attached), ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) });
                else if (item is Storage.Attachment attachment)
                {
                    var type = ContentType.Parse(attachment.MimeType ?? "application/octet-stream");
                    var part = (attachment.IsInline ? body.LinkedResources : body.Attachments).Add(attachment.FileName, attachment.Data, type);
                    part.ContentId = attachment.ContentId;
                }
            }
            message.Body = body.ToMessageBody();
            return message;
        }

        public void Save(string filename, SaveOptions options)
        {
            if (!(options is MsgSaveOptions msgOptions))
            {
                _message.WriteTo(filename);
                return;
            }
            using (var eml = new MemoryStream())
            using (var msg = File.Create(filename))
            {
                _message.WriteTo(eml);
                eml.Position = 0;
                MsgKit.Converter.ConvertEmlToMsg(eml, msg);
            }
            // MsgKit stamps creation and modification with the save time; Aspose keeps the message's date when asked.
            if (msgOptions.PreserveOriginalDates && _message.Date > DateTimeOffset.MinValue)
                SetCreationAndModificationTime(filename, _message.Date);
        }

        private static void SetCreationAndModificationTime(string filename, DateTimeOffset date)
        {
            using (var root = RootStorage.Open(filename, FileMode.Open))
            using (var stream = root.OpenStream("__properties_version1.0"))
            {
                var properties = new byte[stream.Length];
                stream.Read(properties, 0, properties.Length);
                // Top-level property stream: a 32-byte header, then 16-byte entries (tag, flags, value).
                for (var i = 32; i + 16 <= properties.Length; i += 16)
                {
                    var tag = BitConverter.ToUInt32(properties, i);
                    if (tag != 0x30070040 && tag != 0x30080040) // PR_CREATION_TIME, PR_LAST_MODIFICATION_TIME
                        continue;
                    stream.Position = i + 8;
                    stream.Write(BitConverter.GetBytes(date.ToFileTime()), 0, 8);
                }
            }
        }

        public void Dispose()
        {
            _message.Dispose();
        }
    }

    public abstract class SaveOptions
    {
        public static EmlSaveOptions DefaultEml => new EmlSaveOptions();

        public static MsgSaveOptions DefaultMsgUnicode => new MsgSaveOptions();
    }

    public class EmlSaveOptions : SaveOptions
    {
    }

    public class MsgSaveOptions : SaveOptions
    {
        public bool PreserveOriginalDates { get; set; }
    }
}
