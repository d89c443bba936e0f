// The rules the features rest on: I18n's fallbacks, Settings written back with defaults, MSG/EML conversion,
// no auth token → no connection options, the install path order, Debounce and Throttle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Threading;
using MimeKit;
using Newtonsoft.Json.Linq;
using SelveNex.SolterixDesktop;
using SelveNex.Utils;
using Xunit;

namespace SelveNex.Tests
{
    /// <summary>
    /// Each test changes state shared across the process, such as environment variables, cultures,
    /// the settings singleton and a dispatcher thread. The constructor and Dispose bracket that
    /// state. Each instance gets its own temp folder and its own record of the environment values
    /// it changed. Dispose puts those values back and deletes the folder.
    /// </summary>
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// Timeout in milliseconds for waits on dispatcher work and on the first fired callback, so
        /// a hang fails an assertion instead of blocking the run.
        /// </summary>
        private const int Hang = 60000;
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "selvenex-rules-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the value each variable had before Folder first changed it. Dispose writes these
        /// back, and a null value removes the variable again.
        /// </summary>
        private readonly Dictionary<string, string> _env = new Dictionary<string, string>();
        /// <summary>
        /// Frame pushed on the dispatcher thread. It keeps that thread pumping until Dispose sets
        /// Continue to false.
        /// </summary>
        private readonly DispatcherFrame _frame = new DispatcherFrame();
        /// <summary>
        /// Assigned by the dispatcher thread on the first OnDispatcher call. It stays null in tests
        /// that never use it, and Dispose then skips the shutdown.
        /// </summary>
        private Dispatcher _dispatcher;

        public RulesTests()
        {
            // App's logger takes its folder when App is created: create it before a test moves the data folders.
            GC.KeepAlive(App.Instance);
            // The GUID in the folder name keeps test instances from sharing files.
            Directory.CreateDirectory(_temp);
        }

        [Fact]
        public void I18nFallsBackToEmptyTheKeyTheNeutralTextAndTheInstalledCulture()
        {
            // Snapshot of every culture slot the test may touch. The finally block restores each
            // one even when an assertion fails, so later tests see the cultures they started with.
            var cultures = new[] { I18n.CurrentCultureInfo, Thread.CurrentThread.CurrentUICulture, Thread.CurrentThread.CurrentCulture,
                CultureInfo.DefaultThreadCurrentUICulture, CultureInfo.DefaultThreadCurrentCulture };
            try
            {
                // Null maps to an empty string and an unknown key comes back as is. The same key
                // yields the German text through GetText and the neutral text through Localize.
                Assert.Equal("", I18n.GetText(null));
                Assert.Equal("NoSuchKey", I18n.GetText("NoSuchKey"));
                Assert.Equal("Verbunden", I18n.GetText("Connected"));
                Assert.Equal("Connected", I18n.Localize("Connected"));

                I18n.SetLanguage("de");
                Assert.Equal("de", I18n.CurrentCultureInfo.Name);
                // An unknown language name falls back to the installed UI culture, both in I18n
                // and on the calling thread.
                I18n.SetLanguage("xx");
                Assert.Equal(CultureInfo.InstalledUICulture, I18n.CurrentCultureInfo);
                Assert.Equal(CultureInfo.InstalledUICulture, Thread.CurrentThread.CurrentUICulture);
                I18n.SetLanguage(new CultureInfo("de"));
                Assert.Equal("de", I18n.CurrentCultureInfo.Name);
            }
            finally
            {
                I18n.CurrentCultureInfo = cultures[0];
                Thread.CurrentThread.CurrentUICulture = cultures[1];
                Thread.CurrentThread.CurrentCulture = cultures[2];
                CultureInfo.DefaultThreadCurrentUICulture = cultures[3];
                CultureInfo.DefaultThreadCurrentCulture = cultures[4];
            }
        }

        [Fact]
        public void SettingsInitializeWritesBackEveryPropertyWithItsDefault()
        {
            // Private static backing field of the singleton. The finally block writes the saved
            // object back through it, so Settings.Instance returns afterwards what it returned
            // before.
            var instance = typeof(Settings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            var before = Settings.Instance;
            try
            {
                var partial = Path.Combine(_temp, "partial.json");
                // A file with one property. Initialize must keep OffsetTop at 5 and write each
                // other property with its default.
                File.WriteAllText(partial, "{\"OffsetTop\": 5}");
                Settings.Initialize(partial);
                var expected = new JObject { ["SetWindowPosition"] = true, ["OffsetTop"] = 5, ["OffsetRight"] = 0, ["OffsetBottom"] = 0,
                    ["OffsetLeft"] = 0, ["FollowOutlookPosition"] = false };
                var written = File.ReadAllText(partial);
                // DeepEquals compares the whole object, so an extra or missing property fails too.
                // The written text becomes the failure message.
                Assert.True(JToken.DeepEquals(expected, JObject.Parse(written)), written);

                var missing = Path.Combine(_temp, "missing.json");
                // A file that does not exist yet is written with every default. Its only
                // difference from the partial case is OffsetTop, whose default is 170.
                Settings.Initialize(missing);
                expected["OffsetTop"] = 170;
                written = File.ReadAllText(missing);
                Assert.True(JToken.DeepEquals(expected, JObject.Parse(written)), written);
            }
            finally
            {
                // Other tests hold on to the global settings: give them back the instance they had.
                instance.SetValue(null, before);
            }
        }

        [Fact]
        public void MessageConverterKeepsSubjectSenderRecipientDateAndBodyToMsgAndBack()
        {
            // Non-ASCII characters in subject and body check the encoding in both directions. The
            // date has a zero offset and is compared exactly after each conversion.
            var mail = new MimeMessage { Subject = "Grüße zum Quartal", Date = new DateTimeOffset(2026, 12, 7, 10, 30, 0, TimeSpan.Zero),
                Body = new TextPart("plain") { Text = "Die Zahlen für Q4." } };
            mail.From.Add(new MailboxAddress("Anna Sender", "anna@example.com"));
            mail.To.Add(new MailboxAddress("Bob Empfänger", "bob@example.org"));
            string eml = Path.Combine(_temp, "in.eml"), msg = Path.Combine(_temp, "mail.msg"), back = Path.Combine(_temp, "back.eml");
            mail.WriteTo(eml);

            MessageConverter.ConvertInternetMessageToMapiMessage(eml, msg);
            using (var stored = new MsgReader.Outlook.Storage.Message(msg))
            {
                // The MSG file must carry the mail's Date as the stored message's CreationTime.
                Assert.Equal(mail.Date, stored.CreationTime);
            }
            MessageConverter.ConvertMapiMessageToInternetMessage(msg, back);

            var result = MimeMessage.Load(back);
            Assert.Equal(mail.Subject, result.Subject);
            Assert.Equal("anna@example.com", result.From.Mailboxes.Single().Address);
            Assert.Equal("bob@example.org", result.To.Mailboxes.Single().Address);
            Assert.Equal(mail.Date, result.Date);
            // Trim ignores whitespace that the conversion leaves around the body text.
            Assert.Equal("Die Zahlen für Q4.", result.TextBody.Trim());
        }

        [Fact]
        public void ConnectionOptionsNeedTheDesktopsAuthToken()
        {
            // Redirecting XDG_CONFIG_HOME to a temp folder gives the client a settings.json under
            // the test's control.
            var data = Path.Combine(Folder("XDG_CONFIG_HOME", "config"), "SOLTERIX Desktop");
            var settings = Path.Combine(Directory.CreateDirectory(data).FullName, "settings.json");
            // Constructing the client would start its connect loop; the rule needs only GetConnectionOptions.
            var client = (SolterixDesktopClient)FormatterServices.GetUninitializedObject(typeof(SolterixDesktopClient));

            // Three states are checked: no file, a port without a token, and both. Only the last
            // yields options, whose Url joins the loopback address, the port and the token as a
            // query parameter.
            Assert.Null(client.GetConnectionOptions());
            File.WriteAllText(settings, "{\"ApiPort\": 4711}");
            Assert.Null(client.GetConnectionOptions());
            File.WriteAllText(settings, "{\"ApiPort\": 4711, \"AuthToken\": \"t0k3n\"}");
            Assert.Equal("http://127.0.0.1:4711/?authToken=t0k3n", client.GetConnectionOptions().Url);
        }

        [Fact]
        public void InstallPathPrefersPerUserThenProgramFilesThenX86AndIsNullWithoutExecutable()
        {
            // Each candidate location is faked by pointing the environment variable it comes from
            // at its own temp folder.
            var user = Path.Combine(Folder("XDG_DATA_HOME", "data"), "Programs", "solterix-desktop");
            var machine = Path.Combine(Folder("ProgramW6432", "programs"), "SOLTERIX Desktop");
            var machine32 = Path.Combine(Folder("ProgramFiles(x86)", "programs32"), "SOLTERIX Desktop");
            // No location holds the executable yet, so there is no path and nothing counts as
            // installed.
            Assert.Null(SolterixDesktopApplication.InstallPath);
            Assert.False(SolterixDesktopApplication.IsInstalled);

            // Executables are added from least to most preferred. After each write InstallPath
            // must move to the folder just added, which shows the per-user folder beating Program
            // Files and Program Files beating the x86 folder.
            foreach (var folder in new[] { machine32, machine, user })
            {
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(folder).FullName, SolterixDesktopApplication.ExecutableName), "");
                Assert.Equal(folder, SolterixDesktopApplication.InstallPath);
            }
            Assert.True(SolterixDesktopApplication.IsInstalled);
        }

        [Fact]
        public void DebounceAndThrottleFireOnceForABurstWithTheLastParam()
        {
            // Callbacks run on the dispatcher thread, and this collection hands each param over to
            // the test thread.
            var fired = new BlockingCollection<object>();
            // Both strategies go through the same scenario, with a 200 ms interval and params 1 to
            // 5.
            foreach (var burst in new Action<DebounceDispatcher, int>[] { (d, i) => d.Debounce(200, fired.Add, i), (d, i) => d.Throttle(200, fired.Add, i) })
            {
                var dispatcher = new DebounceDispatcher();
                // All five calls run inside one dispatched action, so the timer cannot fire
                // between them.
                OnDispatcher(() => { for (int i = 1; i <= 5; i++) { burst(dispatcher, i); } });
                // Exactly one callback must arrive, carrying the last param 5. A second callback
                // within one more second fails the test.
                Assert.True(fired.TryTake(out var param, Hang));
                Assert.Equal(5, param);
                Assert.False(fired.TryTake(out _, 1000));
            }
        }

        [Fact]
        public void ThrottleWaitsOnlyTheRestOfTheIntervalThatItsFirstCallStarted()
        {
            var throttle = new DebounceDispatcher();
            // The private timer is read by reflection to see the interval each Throttle call sets.
            var timer = typeof(DebounceDispatcher).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance);
            OnDispatcher(() => throttle.Throttle(10000, p => { }));
            Assert.Equal(TimeSpan.FromMilliseconds(10000), ((DispatcherTimer)timer.GetValue(throttle)).Interval);
            Thread.Sleep(2000);
            OnDispatcher(() => throttle.Throttle(10000, p => { }));
            // Two seconds after the first call, the timer must wait at most the remainder of the
            // first interval, 10000 - 2000 = 8000 ms, rather than a fresh 10000. After four
            // seconds the limit becomes 6000.
            Assert.InRange(((DispatcherTimer)timer.GetValue(throttle)).Interval.TotalMilliseconds, 1, 8000);
            Thread.Sleep(2000);
            OnDispatcher(() => throttle.Throttle(10000, p => { }));
            Assert.InRange(((DispatcherTimer)timer.GetValue(throttle)).Interval.TotalMilliseconds, 1, 6000);
        }

        /// <summary>
        /// Runs the action on a thread of its own whose WPF dispatcher pumps the DispatcherTimer. Mono's WindowsBase
        /// implements neither Invoke nor more than one Dispatcher.Run at a time: a frame and BeginInvoke do their work.
        /// </summary>
        private void OnDispatcher(Action action)
        {
            if (_dispatcher == null)
            {
                var ready = new ManualResetEventSlim();
                // The thread publishes its dispatcher and signals before PushFrame blocks in the
                // message loop. The wait below keeps callers from using _dispatcher while it is
                // still null. STA is required for a WPF dispatcher thread.
                var thread = new Thread(() => { _dispatcher = Dispatcher.CurrentDispatcher; ready.Set(); Dispatcher.PushFrame(_frame); }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.Wait();
            }
            var done = new ManualResetEventSlim();
            // The action is queued, not run inline. done is set in finally, so a throwing action
            // still releases the wait. A dispatcher that never runs the action fails the assertion
            // after Hang.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { try { action(); } finally { done.Set(); } }));
            Assert.True(done.Wait(Hang));
        }

        /// <summary>
        /// Points an environment variable at a new folder under the test's temporary folder until the test ends.
        /// </summary>
        private string Folder(string variable, string name)
        {
            // Only the first original value is kept, so a second call cannot record a temp path as
            // the value to restore.
            if (!_env.ContainsKey(variable)) { _env[variable] = Environment.GetEnvironmentVariable(variable); }
            var folder = Directory.CreateDirectory(Path.Combine(_temp, name)).FullName;
            Environment.SetEnvironmentVariable(variable, folder);
            return folder;
        }

        public void Dispose()
        {
            // Send priority runs the frame exit ahead of other queued work and ends PushFrame. The
            // recursive delete then removes every file the tests wrote.
            _dispatcher?.BeginInvoke(DispatcherPriority.Send, new Action(() => _frame.Continue = false));
            foreach (var variable in _env) { Environment.SetEnvironmentVariable(variable.Key, variable.Value); }
            Directory.Delete(_temp, true);
        }
    }
}
