// Stand-in for Add-in Express (AddinExpress.MSO): Outlook application and folder events relayed to the add-in, and solution folders.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);

    public class ADXOutlookAppEvents : Component
    {
        [Flags]
        public enum HandledOutlookEvents { Quit = 1, ExplorerActivate = 2, ExplorerClose = 4 }

        public ADXOutlookAppEvents(IContainer container) => container.Add(this);

        public HandledOutlookEvents HandleEvents { get; set; }

        public event EventHandler Quit;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerClose;

        internal void Connect(ADXAddinModule module, _Application application, Explorer explorer)
        {
            if (HandleEvents.HasFlag(HandledOutlookEvents.Quit))
                ((ApplicationEvents_11_Event)application).Quit += () => module.Raise(() => Quit?.Invoke(this, EventArgs.Empty));
            if (HandleEvents.HasFlag(HandledOutlookEvents.ExplorerActivate))
                explorer.Activate += () => module.Raise(() => ExplorerActivate?.Invoke(this, explorer));
            if (HandleEvents.HasFlag(HandledOutlookEvents.ExplorerClose))
                explorer.Close += () => module.Raise(() => ExplorerClose?.Invoke(this, explorer));
        }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Relays the item and move events of one folder to the overridden methods.
    /// </summary>
    public class ADXOutlookItemsEvents : IDisposable
    {
        private readonly ADXAddinModule _module;
        private MAPIFolder _folder;

        public ADXOutlookItemsEvents(ADXAddinModule module) => _module = module;

        public object FolderObj => _folder;

        /// <summary>
        /// The eventClassReleasesComObject argument is ignored here, and RemoveConnection never
        /// releases the folder, whereas in Add-in Express passing true makes the class release the
        /// folder's COM object when it disconnects.
        /// </summary>
        public void ConnectTo(object folder, bool eventClassReleasesComObject)
        {
            RemoveConnection();
            _folder = (MAPIFolder)folder;
            _folder.Items.ItemAdd += OnItemAdd;
            _folder.Items.ItemChange += OnItemChange;
            _folder.Items.ItemRemove += OnItemRemove;
            _folder.BeforeFolderMove += OnBeforeFolderMove;
            _folder.BeforeItemMove += OnBeforeItemMove;
        }

        public void RemoveConnection()
        {
            if (_folder == null)
                return;
            _folder.Items.ItemAdd -= OnItemAdd;
            _folder.Items.ItemChange -= OnItemChange;
            _folder.Items.ItemRemove -= OnItemRemove;
            _folder.BeforeFolderMove -= OnBeforeFolderMove;
            _folder.BeforeItemMove -= OnBeforeItemMove;
            _folder = null;
        }

        public void Dispose() => RemoveConnection();

        public virtual void ItemAdd(object item, object sourceFolder) { }
        public virtual void ItemChange(object item, object sourceFolder) { }
        public virtual void ItemRemove(object sourceFolder) { }
        public virtual void BeforeFolderMove(object moveTo, object sourceFolder, ADXCancelEventArgs e) { }
        public virtual void BeforeItemMove(object item, object moveTo, object sourceFolder, ADXCancelEventArgs e) { }

        private void OnItemAdd(object item) => _module.Raise(() => ItemAdd(item, _folder));
        private void OnItemChange(object item) => _module.Raise(() => ItemChange(item, _folder));
        private void OnItemRemove() => _module.Raise(() => ItemRemove(_folder));

        private void OnBeforeFolderMove(MAPIFolder moveTo, ref bool cancel)
        {
            var e = new ADXCancelEventArgs { Cancel = cancel };
            _module.Raise(() => BeforeFolderMove(moveTo, _folder, e));
            cancel = e.Cancel;
        }

        private void OnBeforeItemMove(object item, MAPIFolder moveTo, ref bool cancel)
        {
            var e = new ADXCancelEventArgs { Cancel = cancel };
            _module.Raise(() => BeforeItemMove(item, moveTo, _folder, e));
            cancel = e.Cancel;
        }
    }

    public enum ADXOLSolutionFolderType { ADXOLFolderPersonalCalendar }

    /// <summary>
    /// A folder that a solution module adds to Outlook's folder list; FolderObj is its Outlook folder once created.
    /// </summary>
    public class ADXOLSolutionFolder
    {
        public string FolderName { get; set; }
        public ADXOLSolutionFolderType FolderType { get; set; }
        public ImageList ImageList { get; set; }
        public int Image { get; set; }
        public object FolderObj { get; internal set; }
    }
}
