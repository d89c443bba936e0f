// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): mail folders, their folder and item collections (1-based) and their events.
using System;
using System.Collections;
using System.Collections.Generic;
using stdole;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void MAPIFolderEvents_12_BeforeFolderMoveEventHandler(MAPIFolder MoveTo, ref bool Cancel);
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    public class MAPIFolder
    {
        private readonly MAPIFolder _parent;

        internal MAPIFolder(string name, MAPIFolder parent)
        {
            Name = name;
            _parent = parent;
            StoreID = parent?.StoreID ?? NewID();
            Folders = new Folders(this);
        }

        internal static string NewID() => Guid.NewGuid().ToString("N").ToUpperInvariant();

        public string Name { get; set; }
        /// <summary>
        /// A new ID is made each time the mailbox is loaded, whereas Outlook keeps a folder's
        /// EntryID across sessions.
        /// </summary>
        public string EntryID { get; } = NewID();
        public string StoreID { get; }
        public string FolderPath => (_parent == null ? @"\\" : _parent.FolderPath + @"\") + Name;
        public Items Items { get; } = new Items();
        public Folders Folders { get; }
        private StdPicture _icon;

        public event MAPIFolderEvents_12_BeforeFolderMoveEventHandler BeforeFolderMove;
        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        public void SetCustomIcon(StdPicture Picture) => _icon = Picture;

        public StdPicture GetCustomIcon() => _icon;

        /// <summary>
        /// Deletes the folder for good (the stand-in keeps no Deleted Items), unless a BeforeFolderMove handler cancels.
        /// </summary>
        public void Delete()
        {
            var cancel = false;
            BeforeFolderMove?.Invoke(null, ref cancel);
            if (!cancel)
                _parent?.Folders.Remove(this);
        }

        internal bool CanMove(object item, MAPIFolder moveTo)
        {
            var cancel = false;
            BeforeItemMove?.Invoke(item, moveTo, ref cancel);
            return !cancel;
        }
    }

    public class Folders : IEnumerable
    {
        private readonly MAPIFolder _owner;
        private readonly List<MAPIFolder> _folders = new List<MAPIFolder>();

        internal Folders(MAPIFolder owner) => _owner = owner;

        public int Count => _folders.Count;
        public MAPIFolder this[int Index] => _folders[Index - 1];

        /// <summary>
        /// Type is ignored, and a name already in the collection is added again, whereas Outlook
        /// raises an error for a duplicate folder name.
        /// </summary>
        public MAPIFolder Add(string Name, object Type = null)
        {
            var folder = new MAPIFolder(Name, _owner);
            _folders.Add(folder);
            return folder;
        }

        internal void Remove(MAPIFolder folder) => _folders.Remove(folder);

        public IEnumerator GetEnumerator() => _folders.GetEnumerator();
    }

    public class Items : IEnumerable
    {
        private readonly List<MailItem> _items = new List<MailItem>();

        public int Count => _items.Count;
        public object this[int Index] => _items[Index - 1];

        public event Action<object> ItemAdd;
        public event Action<object> ItemChange;
        public event Action ItemRemove;

        internal void Add(MailItem item)
        {
            _items.Add(item);
            ItemAdd?.Invoke(item);
        }

        internal void Remove(MailItem item)
        {
            _items.Remove(item);
            ItemRemove?.Invoke();
        }

        internal void Changed(MailItem item) => ItemChange?.Invoke(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
