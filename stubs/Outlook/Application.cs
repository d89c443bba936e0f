// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the application with an in-memory mailbox read from .eml files, and its message loop.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

[assembly: InternalsVisibleTo("AddinExpress")]

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        string Version { get; }
        NameSpace Session { get; }
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        void Quit();
    }

    public interface ApplicationEvents_11_Event
    {
        event Action Quit;
    }

    public class Application : _Application, ApplicationEvents_11_Event
    {
        private readonly Explorer _explorer;
        private Action _quit;

        private Application(string emlFolder)
        {
            var path = Path.GetFullPath(emlFolder).TrimEnd(Path.DirectorySeparatorChar);
            Load(Session.Folders.Add(Path.GetFileName(path)), path);
            _explorer = new Explorer(Session.Folders);
        }

        /// <summary>
        /// The mailbox of one store named after the folder: its .eml files are the mails, its sub-folders the mail folders.
        /// </summary>
        public static Application FromEmlFolder(string emlFolder) => new Application(emlFolder);

        private static void Load(MAPIFolder folder, string path)
        {
            foreach (var file in Directory.GetFiles(path, "*.eml").OrderBy(f => f))
                folder.Items.Add(new MailItem(file, folder));
            foreach (var directory in Directory.GetDirectories(path).OrderBy(d => d))
                Load(folder.Folders.Add(Path.GetFileName(directory)), directory);
        }

        /// <summary>
        /// This is a fixed value, whereas Outlook reports the version of the installed application.
        /// </summary>
        public string Version => "16.0.0.0";

        public NameSpace Session { get; } = new NameSpace();

        /// <summary>
        /// Type is ignored and the single session is returned for any string, whereas Outlook
        /// accepts only "MAPI" here.
        /// </summary>
        public NameSpace GetNamespace(string Type) => Session;

        public Explorer ActiveExplorer() => _explorer.Closed ? null : _explorer;

        event Action ApplicationEvents_11_Event.Quit { add => _quit += value; remove => _quit -= value; }

        /// <summary>
        /// Shows the explorer and runs the message loop until it closes. The loop also pumps the WPF dispatcher, as Outlook's does.
        /// </summary>
        public void Run()
        {
            using (var pump = new System.Windows.Forms.Timer { Interval = 20 })
            {
                pump.Tick += (s, e) =>
                {
                    var frame = new DispatcherFrame();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false));
                    Dispatcher.PushFrame(frame);
                };
                pump.Start();
                System.Windows.Forms.Application.Run(_explorer.Window);
            }
        }

        public void Quit()
        {
            _explorer.CloseWindow();
            _quit?.Invoke();
        }
    }

    public class NameSpace
    {
        public Folders Folders { get; } = new Folders(null);

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null) =>
            All(Folders).SelectMany(f => f.Items.Cast<MailItem>()).FirstOrDefault(m => m.EntryID == EntryIDItem);

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null) =>
            All(Folders).FirstOrDefault(f => f.EntryID == EntryIDFolder);

        private static System.Collections.Generic.IEnumerable<MAPIFolder> All(Folders folders) =>
            folders.Cast<MAPIFolder>().SelectMany(f => new[] { f }.Concat(All(f.Folders)));
    }
}
