// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the explorer, its selection and its window (folder tree, mail list, ribbon tabs, context menus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Explorer
    {
        Selection Selection { get; }
        MAPIFolder CurrentFolder { get; set; }
        string Caption { get; }
    }

    public class Explorer : _Explorer
    {
        private readonly Folders _stores;
        private MAPIFolder _currentFolder;
        private ExplorerWindow _window;

        internal Explorer(Folders stores)
        {
            _stores = stores;
            _currentFolder = stores[1];
        }

        /// <summary>
        /// The window, made when first needed, so that the mailbox works without a display.
        /// </summary>
        internal ExplorerWindow Window => _window ?? (_window = new ExplorerWindow(this, _stores));

        internal bool Closed { get; private set; }

        public MAPIFolder CurrentFolder
        {
            get => _currentFolder;
            set
            {
                _currentFolder = value;
                _window?.ShowFolder(value);
            }
        }

        public Selection Selection => new Selection(_window?.SelectedMails ?? new List<MailItem>());

        public string Caption => $"{CurrentFolder.Name} - Outlook";

        public event Action Activate;
        public event Action Close;

        internal void OnActivate() => Activate?.Invoke();

        internal void OnClose()
        {
            Closed = true;
            Close?.Invoke();
        }

        internal void CloseWindow()
        {
            if (_window != null && _window.Visible)
                _window.Close();
            else if (!Closed)
                OnClose();
        }
    }

    public class Selection : IEnumerable
    {
        private readonly List<MailItem> _items;

        internal Selection(List<MailItem> items) => _items = items;

        public int Count => _items.Count;
        public object this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    internal class ExplorerWindow : Form
    {
        // Windows turns a move or resize into WM_MOVE and WM_SIZE for every subclass of the window; Mono does not, so the
        // window sends them itself through Mono's XplatUI (absent on .NET Framework, where Windows sends them).
        private static readonly MethodInfo MonoSendMessage = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI")?.GetMethod("SendMessage",
            BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Form).Assembly.GetType("System.Windows.Forms.Msg"), typeof(IntPtr), typeof(IntPtr) }, null);

        private readonly Explorer _explorer;
        private readonly TabControl _ribbon = new TabControl { Dock = DockStyle.Top, Height = 130 };
        private readonly TreeView _folders = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
        private readonly ListView _mails = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

        internal ExplorerWindow(Explorer explorer, Folders stores)
        {
            _explorer = explorer;
            Size = new Size(1000, 650);
            Controls.AddRange(new Control[] { _mails, _folders, _ribbon });
            RibbonTab("TabMail", "Home");
            foreach (var column in new[] { "Subject", "From", "Received", "Size" })
                _mails.Columns.Add(column, column == "Subject" ? 320 : 140);
            foreach (MAPIFolder store in stores)
                AddFolders(store, _folders.Nodes);
            _folders.ExpandAll();
            ShowFolder(explorer.CurrentFolder);

            _folders.AfterSelect += (s, e) => _explorer.CurrentFolder = (MAPIFolder)e.Node.Tag;
            _mails.SelectedIndexChanged += (s, e) => SelectedMails = _mails.SelectedItems.Cast<ListViewItem>().Select(i => (MailItem)i.Tag).ToList();
            _folders.ContextMenuStrip = MenuFor(() =>
            {
                var node = _folders.GetNodeAt(_folders.PointToClient(Cursor.Position));
                return node == null ? default : ("Outlook.Explorer.ContextMenuFolder", node.Tag);
            });
            _mails.ContextMenuStrip = MenuFor(() =>
            {
                var selection = _explorer.Selection;
                return selection.Count == 0 ? default : (selection.Count == 1 ? "Outlook.Explorer.ContextMenuMailItem" : "Outlook.Explorer.ContextMenuMultipleItems", selection);
            });
            Shown += (s, e) => Activate();
            Activated += (s, e) => _explorer.OnActivate();
            FormClosed += (s, e) => _explorer.OnClose();
        }

        internal List<MailItem> SelectedMails { get; private set; } = new List<MailItem>();

        /// <summary>
        /// Raised when a context menu opens, with its Office name, its context (the folder or the selection) and its items to fill.
        /// </summary>
        internal event Action<string, object, ToolStripItemCollection> ContextMenuOpening;

        /// <summary>
        /// The panel of the ribbon tab (built-in ones by their idMso), added when missing.
        /// </summary>
        internal FlowLayoutPanel RibbonTab(string id, string caption)
        {
            if (!_ribbon.TabPages.ContainsKey(id))
            {
                _ribbon.TabPages.Add(id, caption);
                _ribbon.TabPages[id].Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill });
            }
            return (FlowLayoutPanel)_ribbon.TabPages[id].Controls[0];
        }

        internal void ShowFolder(MAPIFolder folder)
        {
            Text = _explorer.Caption;
            _mails.Items.Clear();
            _mails.Items.AddRange(folder.Items.Cast<MailItem>().Select(m => new ListViewItem(new[]
                { m.Subject, m.SenderEmailAddress, m.CreationTime.ToString("g"), $"{(m.Size + 1023) / 1024} KB" }) { Tag = m }).ToArray());
            if (_folders.SelectedNode?.Tag != folder)
                _folders.SelectedNode = _folders.Nodes.Find(folder.EntryID, true).FirstOrDefault();
        }

        private static void AddFolders(MAPIFolder folder, TreeNodeCollection nodes)
        {
            var node = nodes.Add(folder.EntryID, folder.Name);
            node.Tag = folder;
            foreach (MAPIFolder child in folder.Folders)
                AddFolders(child, node.Nodes);
        }

        private ContextMenuStrip MenuFor(Func<(string Name, object Context)> target)
        {
            var menu = new ContextMenuStrip();
            menu.Opening += (s, e) =>
            {
                var (name, context) = target();
                menu.Items.Clear();
                if (name != null)
                    ContextMenuOpening?.Invoke(name, context, menu.Items);
                e.Cancel = menu.Items.Count == 0;
            };
            return menu;
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            SendToSubclasses(0x3, 0, Left, Top);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SendToSubclasses(0x5, WindowState == FormWindowState.Minimized ? 1 : WindowState == FormWindowState.Maximized ? 2 : 0, ClientSize.Width, ClientSize.Height);
        }

        private void SendToSubclasses(int msg, int wParam, int low, int high)
        {
            if (MonoSendMessage != null && IsHandleCreated)
                MonoSendMessage.Invoke(null, new object[] { Handle, Enum.ToObject(MonoSendMessage.GetParameters()[1].ParameterType, msg), (IntPtr)wParam, (IntPtr)((high << 16) | (low & 0xFFFF)) });
        }
    }
}
