// One short test for each feature of the add-in, through the module as the start loads it.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SelveNex.Forms;
using SelveNex.SolterixDesktop;
using Xunit;

namespace SelveNex.Tests
{
    [Collection("Host")]
    public class FeatureTests
    {
        private readonly Host _host;

        public FeatureTests(Host host)
        {
            _host = host;
            Settings.Instance.SetWindowPosition = true;
            Settings.Instance.FollowOutlookPosition = false;
        }

        [Fact]
        public void LoadLogsTheVersionStopsAtTheLicenceAndSetsTheControls()
        {
            var log = _host.Log();
            Assert.Contains("Outlook Version 16.0.0.0 (Outlook 2016)", log);
            Assert.Contains("Unhandled exception: The licence is not valid", log);
            Assert.Equal(I18n.GetText("Settings"), _host.Control<AddinExpress.MSO.ADXRibbonButton>("adxRibbonButtonSettings").Caption);
            Assert.NotNull(_host.Control<AddinExpress.MSO.ADXRibbonButton>("adxRibbonButtonArchiveFolder").Glyph);
            Assert.Equal("Version: 3.0.58.25981", _host.Control<AddinExpress.MSO.ADXRibbonSplitButton>("adxRibbonSolterixSplitButton").SuperTip);
        }

        [Fact]
        public void ConnectionSetsCaptionProcessInfoAndEnabledClosesDialogsAndReconnects()
        {
            var split = _host.Control<AddinExpress.MSO.ADXRibbonSplitButton>("adxRibbonSolterixSplitButton");
            Host.Until(() => split.Caption == I18n.GetText("Connected"));
            Host.Until(() => ((SolterixDesktopClient)_host.Client).SolterixDesktopProcessInfo?.ProcessId == _host.Desktop.Pid);
            Assert.True(_host.Enabled("adxRibbonButtonArchiveMessage"));
            var mark = _host.Desktop.Mark;
            var click = _host.Click("adxRibbonButtonAddSenderToBlacklist", _host.Select("Inbox", "a"));
            _host.Desktop.WaitFor("blacklist-dialog: open", mark);

            _host.Desktop.Dispose();
            Host.Done(click);
            Host.Until(() => split.Caption == I18n.GetText("Disconnected"));
            Assert.False(_host.Enabled("adxRibbonButtonAddSenderToBlacklist"));
            Assert.False(_host.Enabled("adxRibbonButtonArchiveFolder"));

            _host.Desktop = new Desktop();
            Host.Until(() => split.Caption == I18n.GetText("Connected"));
        }

        [Fact]
        public void SplitButtonShowsAtTheExplorerOrToggles()
        {
            var mark = _host.Desktop.Mark;
            Host.Done(_host.Click("adxRibbonSolterixSplitButton"));
            var bounds = _host.Ui(() => _host.Explorer.Bounds);
            var shown = _host.Desktop.WaitFor("main-window: shown", mark);
            Assert.Contains($"\"x\":{bounds.X - 7},\"y\":{bounds.Y - 7 + Settings.Instance.OffsetTop}", shown);

            Settings.Instance.SetWindowPosition = false;
            mark = _host.Desktop.Mark;
            Host.Done(_host.Click("adxRibbonSolterixSplitButton"));
            _host.Desktop.WaitFor("main-window: hidden", mark);
        }

        [Fact]
        public void SplitButtonWhenNotConnectedReportsAMissingDesktopOrStartsIt()
        {
            var client = (SolterixDesktopClient)_host.Client;
            var pid = _host.Desktop.Pid;
            _host.Desktop.Dispose();
            Host.Until(() => !_host.Client.IsConnected);
            var dataHome = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            var click = _host.Click("adxRibbonSolterixSplitButton");
            var box = _host.Form<MessageBoxForm>();
            Assert.Equal(I18n.GetText("SOLTERIXDesktopNotFoundPleaseMakeSureSOLTERIXDesktopIsInstalled"), _host.Ui(() => box.Controls.Find("labelMessage", true)[0].Text));
            _host.Press(box, "buttonAccept");
            Host.Done(click);
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);

            click = _host.Click("adxRibbonSolterixSplitButton");
            _host.Press(_host.Form<MessageBoxForm>(), "buttonAccept");
            Assert.NotNull(_host.Form<StartSolterixDesktopForm>());
            Host.Done(click);
            Assert.True(client.IsConnected);
            Host.Until(() => client.SolterixDesktopProcessInfo.ProcessId != pid);
            System.Diagnostics.Process.GetProcessById(client.SolterixDesktopProcessInfo.ProcessId).Kill();
            _host.Desktop = new Desktop();
            Host.Until(() => _host.Client.IsConnected);
        }

        [Fact]
        public void SettingsFormLoadsTakesTheDesktopOffsetsAndSaves()
        {
            Settings.Instance.OffsetTop = 170;
            var location = _host.Ui(() => _host.Explorer.Location);
            _host.Ui(() => _host.Explorer.Location = new Point(61, 37));
            try
            {
                var click = _host.Click("adxRibbonButtonSettings");
                var form = _host.Form<SettingsForm>();
                NumericUpDown Offset(string edge) => (NumericUpDown)form.Controls.Find("numOffset" + edge, true)[0];
                Assert.Equal(170, _host.Ui(() => Offset("Top").Value));

                var mark = _host.Desktop.Mark;
                _host.Ui(() => Host.Call(form, "getOffsetsLinkLabel_LinkClicked", null, null));
                var desktop = JObject.Parse(_host.Desktop.WaitFor("main-window-position: sent", mark).Substring("main-window-position: sent ".Length));
                var explorer = _host.Ui(() => _host.Explorer.Bounds);
                Assert.NotEqual(explorer.X, explorer.Y);
                var expected = new Dictionary<string, int>
                {
                    ["Top"] = (int)desktop["y"] - explorer.Y,
                    ["Left"] = (int)desktop["x"] - explorer.X,
                    ["Bottom"] = explorer.Bottom - ((int)desktop["y"] + (int)desktop["height"]),
                    ["Right"] = explorer.Right - ((int)desktop["x"] + (int)desktop["width"]),
                };
                Host.Until(() => expected.All(offset => _host.Ui(() => Offset(offset.Key).Value) == offset.Value));

                _host.Press(form, "okButton");
                Host.Done(click);
                var saved = JObject.Parse(File.ReadAllText(Path.Combine(App.Instance.AppDataPath, "settings.json")));
                foreach (var offset in expected)
                {
                    Assert.Equal(offset.Value, typeof(Settings).GetProperty("Offset" + offset.Key).GetValue(Settings.Instance));
                    Assert.Equal(offset.Value, (int)saved["Offset" + offset.Key]);
                }
            }
            finally
            {
                Settings.Instance.OffsetLeft = Settings.Instance.OffsetRight = Settings.Instance.OffsetBottom = 0; Settings.Instance.OffsetTop = 170;
                _host.Ui(() => _host.Explorer.Location = location);
            }
        }

        [Fact]
        public void BlacklistSendsTheSortedUniqueLowerCaseSendersAndClosesWithTheDesktopDialog()
        {
            var selection = _host.Select("Inbox", "a", "b", "c", "e");
            var mark = _host.Desktop.Mark;
            var click = _host.Click("adxRibbonButtonAddSenderToBlacklist", selection);
            _host.Desktop.WaitFor("blacklist-dialog: open", mark);
            Assert.NotNull(_host.Form<SenderBlacklistForm>());
            Assert.Equal(new[] { "  address: alpha@example.com", "  address: zed@example.com" }, _host.Desktop.Lines(mark).Where(l => l.StartsWith("  address:")));

            _host.Desktop.Type("close");
            Host.Done(click);
            Assert.Null(SenderBlacklistForm.Instance);
        }

        [Fact]
        public void ArchiveMessagesExportsEachMailAsEml()
        {
            var selection = _host.Select("Inbox", "a", "c");
            var mark = _host.Desktop.Mark;
            var click = _host.Click("adxRibbonButtonArchiveMessage", selection);
            _host.Desktop.WaitFor("archiving-dialog: open", mark);
            Assert.Equal(2, _host.Desktop.Lines(mark).Count(l => l.StartsWith("  mail:")));

            _host.Desktop.Type("start");
            Assert.Equal("archiving: finished, canceled: false", _host.Desktop.WaitFor("archiving: finished", mark));
            var archived = _host.Desktop.Lines(mark).Where(l => l.StartsWith("archived:")).Select(l => l.Split(new[] { ' ' }, 3)[2]).ToList();
            Assert.Equal(2, archived.Count);
            Assert.All(archived, file => Assert.Contains("Subject: ", File.ReadAllText(file)));
            Assert.Empty(Directory.GetFiles(Path.Combine(Path.GetTempPath(), "SOLTERIX Outlook Addin"), "*.msg"));

            _host.Desktop.Type("close");
            Host.Done(click);

            // A mail deleted in Outlook before the desktop starts fails to export; the desktop still hears the end.
            selection = _host.Select("Drafts", "f", "g");
            mark = _host.Desktop.Mark;
            click = _host.Click("adxRibbonButtonArchiveMessage", selection);
            _host.Desktop.WaitFor("archiving-dialog: open", mark);
            _host.Ui(() => ((Microsoft.Office.Interop.Outlook.MailItem)selection[2]).Delete());
            _host.Desktop.Type("start");
            Assert.Equal("archiving: finished, canceled: false", _host.Desktop.WaitFor("archiving: finished", mark));
            Assert.Single(_host.Desktop.Lines(mark), l => l.StartsWith("archived:"));
            Assert.Contains("Mail archiving failed", _host.Log());

            _host.Desktop.Type("close");
            Host.Done(click);
        }

        [Fact]
        public void ArchiveFolderWithSubFoldersSendsAllTheirMails()
        {
            var mark = _host.Desktop.Mark;
            var click = _host.Click("adxRibbonButtonArchiveFolder", _host.Folder("Inbox"));
            _host.Press(_host.Form<MessageBoxForm>(), "buttonAccept");
            _host.Desktop.WaitFor("archiving-dialog: open", mark);
            Assert.Equal(5, _host.Desktop.Lines(mark).Count(l => l.StartsWith("  mail:")));

            _host.Desktop.Type("close");
            Host.Done(click);
        }

        [Fact]
        public void StopEndsArchivingAfterTheCurrentMailAsCanceled()
        {
            var selection = _host.Select("Bulk", Enumerable.Range(0, 20).Select(i => "bulk" + i).ToArray());
            var mark = _host.Desktop.Mark;
            var click = _host.Click("adxRibbonButtonArchiveMessage", selection);
            _host.Desktop.WaitFor("archiving-dialog: open", mark);
            _host.Desktop.Type("start");
            _host.Desktop.WaitFor("archived:", mark);
            _host.Desktop.Type("stop");
            Assert.Equal("archiving: finished, canceled: true", _host.Desktop.WaitFor("archiving: finished", mark));
            Assert.InRange(_host.Desktop.Lines(mark).Count(l => l.StartsWith("archived:")), 1, 19);

            _host.Desktop.Type("close");
            Host.Done(click);
        }

        [Fact]
        public void FollowingOutlookMovesOrHidesTheDesktopWindow()
        {
            Settings.Instance.FollowOutlookPosition = true;
            var mark = _host.Desktop.Mark;
            _host.Ui(() => _host.Explorer.Left += 40);
            var moved = _host.Desktop.WaitFor("main-window:", mark);
            Assert.Contains($"\"x\":{_host.Ui(() => _host.Explorer.Left) - 7}", moved);

            mark = _host.Desktop.Mark;
            _host.Ui(() => _host.Explorer.WindowState = FormWindowState.Minimized);
            _host.Desktop.WaitFor("main-window: hidden", mark);
            _host.Ui(() => _host.Explorer.WindowState = FormWindowState.Normal);
        }

        [Fact]
        public void ExplorerBoundsGrowByTheFrameAndShrinkByTheFourOffsets()
        {
            Settings.Instance.OffsetLeft = 10; Settings.Instance.OffsetRight = 20; Settings.Instance.OffsetTop = 30; Settings.Instance.OffsetBottom = 40;
            try
            {
                var b = _host.Ui(() => _host.Explorer.Bounds);
                Assert.Equal(new Rectangle(b.X - 7 + 10, b.Y - 7 + 30, b.Width + 14 - 30, b.Height + 14 - 70), _host.Ui(() => (Rectangle)Host.Call(_host.Module, "CalculateActiveExplorerWindowPosition")));
            }
            finally
            {
                Settings.Instance.OffsetLeft = Settings.Instance.OffsetRight = Settings.Instance.OffsetBottom = 0; Settings.Instance.OffsetTop = 170;
            }
        }

        [Fact]
        public void HandlerFailureIsLoggedAndShown()
        {
            var client = Host.Field("_solterixDesktopClient").GetValue(_host.Module);
            Host.Field("_solterixDesktopClient").SetValue(_host.Module, null);
            try
            {
                var click = _host.Click("adxRibbonButtonArchiveMessage");
                var box = _host.Form<MessageBoxForm>();
                Assert.Contains("Object reference", _host.Ui(() => box.Controls.Find("labelMessage", true)[0].Text));
                _host.Press(box, "buttonAccept");
                Host.Done(click);
                Assert.Contains("Error while handling archive message menu", _host.Log());
            }
            finally
            {
                Host.Field("_solterixDesktopClient").SetValue(_host.Module, client);
            }
        }
    }
}
