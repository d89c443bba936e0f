// The test host: one UI thread that plays Outlook with the stand-in mailbox and explorer, loads the add-in as the start
// does (its setup after the licence reached by reflection), and the SOLTERIX Desktop stand-in on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Extensions.DependencyInjection;
using SelveNex;
using SelveNex.SolterixDesktop;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelveNex.Tests
{
    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<Host> { }

    public sealed class Host : IDisposable
    {
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
        public readonly string Mails = Path.Combine(Path.GetTempPath(), "selvenex-mails-" + Guid.NewGuid().ToString("N"));
        public Outlook.Application Outlook;
        public AddinModule Module;
        public Form Explorer;
        public Desktop Desktop;
        private readonly Thread _ui;
        private readonly Process _windowManager;

        public Host()
        {
            // Windows activates the explorer that Outlook shows; under Xvfb a window manager does.
            _windowManager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false });
            Run("sh", $"\"{Repo}/stubs/solterix-desktop/install.sh\"");
            WriteMail("Inbox", "a", "Zed@Example.com");
            WriteMail("Inbox", "b", "zed@example.com");
            WriteMail("Inbox", "c", "postmaster");
            WriteMail("Inbox", "e", "alpha@example.com");
            WriteMail(Path.Combine("Inbox", "Projects"), "d", "other@example.com");
            WriteMail("Drafts", "f", "me@example.org");
            WriteMail("Drafts", "g", "me@example.org");
            for (int i = 0; i < 20; i++) { WriteMail("Bulk", "bulk" + i, "bulk@example.com"); }
            Desktop = new Desktop();

            var ready = new TaskCompletionSource<bool>();
            _ui = new Thread(() =>
            {
                Outlook = Microsoft.Office.Interop.Outlook.Application.FromEmlFolder(Mails);
                Module = new AddinModule();
                Module.OnConnection(Outlook);
                Module.OnStartupComplete();
                Explorer = (Form)typeof(Outlook.Explorer).GetProperty("Window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Outlook.ActiveExplorer());
                Explorer.Shown += (s, e) => ready.TrySetResult(true);
                Outlook.Run();
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();
            ready.Task.Wait();
            // The steps of AddinInitialize after the licence, which stops App.Initialize on these machines.
            Ui(() =>
            {
                Call(App.Instance, "InitializeSettings");
                Call(App.Instance, "RegisterServices");
                Field("_synchronizationService").SetValue(Module, App.Provider.GetRequiredService<SelveNex.Services.ISynchronizationService>());
                Field("_solterixDesktopClient").SetValue(Module, Client);
                Call(Module, "SetupControls");
                Call(Module, "SetupSolterixDesktopClient");
            });
            Until(() => Client.IsConnected);
        }

        public ISolterixDesktopClient Client => App.Provider.GetRequiredService<ISolterixDesktopClient>();

        public static FieldInfo Field(string name) => typeof(AddinModule).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        public T Control<T>(string name) where T : ADXRibbonControl => (T)Field(name).GetValue(Module);

        public T Ui<T>(Func<T> action) => (T)Explorer.Invoke(action);

        public void Ui(Action action) => Explorer.Invoke(action);

        /// <summary>
        /// Clicks a ribbon control as the explorer does, on the UI thread; the task ends when its handler returns.
        /// </summary>
        public Task Click(string control, object context = null)
        {
            var done = new TaskCompletionSource<bool>();
            Explorer.BeginInvoke(new Action(() =>
            {
                try { Call(Control<ADXRibbonControl>(control), "Click", Module, context); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
            }));
            return done.Task;
        }

        public bool Enabled(string control) => Ui(() => (bool)Call(Control<ADXRibbonControl>(control), "QueryEnabled", Module));

        /// <summary>
        /// Selects the mails of a folder in the explorer, as a person does, and answers the explorer's selection.
        /// </summary>
        public Outlook.Selection Select(string folder, params string[] subjects) => Ui(() =>
        {
            var explorer = Outlook.ActiveExplorer();
            explorer.CurrentFolder = Folder(folder);
            var list = Explorer.Controls.OfType<ListView>().First();
            foreach (ListViewItem item in list.Items) { item.Selected = subjects.Contains(item.Text); }
            return explorer.Selection;
        });

        public Outlook.MAPIFolder Folder(string path) =>
            path.Split('/').Aggregate(Outlook.Session.Folders[1], (folder, name) => folder.Folders.Cast<Outlook.MAPIFolder>().First(f => f.Name == name));

        /// <summary>
        /// Waits for an open form of the type and answers it.
        /// </summary>
        public T Form<T>() where T : Form
        {
            T form = null;
            Until(() => (form = Ui(() => System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null);
            return form;
        }

        public void Press(Form form, string button) => Ui(() => ((Button)form.Controls.Find(button, true)[0]).PerformClick());

        /// <summary>
        /// Waits for a handler to return; the bound only keeps a broken handler from hanging the run.
        /// </summary>
        public static void Done(Task task)
        {
            Until(() => task.IsCompleted);
            task.Wait();
        }

        public static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(60)) { throw new TimeoutException("The condition was not met."); }
                Thread.Sleep(50);
            }
        }

        public string Log() => Read(Path.Combine(App.Instance.AppDataPath, "Logs", App.Instance.AppName + ".log"));

        public static string Read(string file)
        {
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        private void WriteMail(string folder, string subject, string sender)
        {
            Directory.CreateDirectory(Path.Combine(Mails, folder));
            File.WriteAllText(Path.Combine(Mails, folder, subject + ".eml"),
                $"From: {sender}\r\nTo: me@example.org\r\nSubject: {subject}\r\nDate: Mon, 07 Dec 2026 10:00:00 +0000\r\n\r\nText of {subject}\r\n");
        }

        private static void Run(string file, string args) => Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }).WaitForExit();

        public void Dispose()
        {
            // A failed test can leave a dialog open, and its modal loop would keep the runner from ending.
            Ui(() => Application.OpenForms.Cast<Form>().Where(form => form != Explorer).ToList().ForEach(form => form.Close()));
            Desktop.Dispose();
            _windowManager.Kill();
        }
    }

    /// <summary>
    /// The SOLTERIX Desktop stand-in, run by node; its output lines are kept and its commands typed in.
    /// </summary>
    public sealed class Desktop : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _lines = new List<string>();

        public Desktop()
        {
            _process = Process.Start(new ProcessStartInfo("node", $"\"{Host.Repo}/stubs/solterix-desktop/server.js\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (_lines) { _lines.Add(e.Data); } } };
            _process.BeginOutputReadLine();
            WaitFor("listening:");
        }

        public int Pid => _process.Id;

        public int Mark { get { lock (_lines) { return _lines.Count; } } }

        public List<string> Lines(int from = 0) { lock (_lines) { return _lines.Skip(from).ToList(); } }

        /// <summary>
        /// Waits for a line, after the mark, that starts with the text; answers it.
        /// </summary>
        public string WaitFor(string start, int from = 0)
        {
            string line = null;
            Host.Until(() => (line = Lines(from).FirstOrDefault(l => l.StartsWith(start))) != null);
            return line;
        }

        public void Type(string command) => _process.StandardInput.WriteLine(command);

        public void Dispose()
        {
            if (!_process.HasExited) { _process.Kill(); _process.WaitForExit(); }
        }
    }
}
