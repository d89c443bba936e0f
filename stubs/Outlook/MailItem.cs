// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): a mail read from an .eml file (MimeKit), saved as .msg (MsgKit), with user properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlSaveAsType { olMSG = 3 }

    public enum OlUserPropertyType { olYesNo = 6 }

    public interface _MailItem
    {
        string EntryID { get; }
        string Subject { get; }
        string SenderEmailAddress { get; }
        DateTime CreationTime { get; }
        int Size { get; }
        UserProperties UserProperties { get; }
        void SaveAs(string Path, object Type = null);
        void Save();
        object Move(MAPIFolder DestFldr);
        void Delete();
    }

    public class MailItem : _MailItem
    {
        private readonly string _file;
        private MAPIFolder _folder;

        internal MailItem(string file, MAPIFolder folder)
        {
            _file = file;
            _folder = folder;
            using (var message = MimeMessage.Load(file))
            {
                Subject = message.Subject ?? "";
                SenderEmailAddress = (message.From.Mailboxes.FirstOrDefault() ?? message.Sender)?.Address;
                CreationTime = message.Date == DateTimeOffset.MinValue ? File.GetLastWriteTime(file) : message.Date.LocalDateTime;
            }
            Size = (int)new FileInfo(file).Length;
        }

        public string EntryID { get; } = MAPIFolder.NewID();
        public string Subject { get; }
        public string SenderEmailAddress { get; }
        public DateTime CreationTime { get; }
        public int Size { get; }
        public UserProperties UserProperties { get; } = new UserProperties();

        /// <summary>
        /// Writes the mail as an Outlook .msg file, the only format the stand-in saves.
        /// </summary>
        public void SaveAs(string Path, object Type = null)
        {
            if (Type != null && !Equals(Type, OlSaveAsType.olMSG))
                throw new NotSupportedException($"SaveAs {Type}");
            MsgKit.Converter.ConvertEmlToMsg(_file, Path);
        }

        /// <summary>
        /// Save writes nothing to the .eml file and only raises ItemChange on the folder's Items,
        /// whereas Outlook stores the item's changes, such as its user properties.
        /// </summary>
        public void Save() => _folder.Items.Changed(this);

        public object Move(MAPIFolder DestFldr)
        {
            if (!_folder.CanMove(this, DestFldr))
                throw new InvalidOperationException("The move was canceled.");
            _folder.Items.Remove(this);
            _folder = DestFldr;
            DestFldr.Items.Add(this);
            return this;
        }

        /// <summary>
        /// The mail leaves its folder for good, and BeforeItemMove gets null as its destination,
        /// whereas Outlook moves the mail to Deleted Items and passes that folder.
        /// </summary>
        public void Delete()
        {
            if (!_folder.CanMove(this, null))
                throw new InvalidOperationException("The delete was canceled.");
            _folder.Items.Remove(this);
        }
    }

    public class UserProperties : IEnumerable
    {
        private readonly List<UserProperty> _properties = new List<UserProperty>();

        public int Count => _properties.Count;

        public UserProperty Find(string Name, object Custom = null) =>
            _properties.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            var property = Find(Name);
            if (property == null)
                _properties.Add(property = new UserProperty(this, Name, Type));
            return property;
        }

        internal void Remove(UserProperty property) => _properties.Remove(property);

        public IEnumerator GetEnumerator() => _properties.GetEnumerator();
    }

    public class UserProperty
    {
        private readonly UserProperties _owner;

        internal UserProperty(UserProperties owner, string name, OlUserPropertyType type)
        {
            _owner = owner;
            Name = name;
            Type = type;
            Value = type == OlUserPropertyType.olYesNo ? (object)false : null;
        }

        public string Name { get; }
        public OlUserPropertyType Type { get; }
        public object Value { get; set; }

        public void Delete() => _owner.Remove(this);
    }
}
