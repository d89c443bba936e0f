/*
 * Edits the window-position settings: whether to set the window position at all, whether to follow
 * Outlook, and four edge offsets. Load subscribes to MainWindowPosition replies from the desktop
 * client and fills the controls from Settings.Instance. FormClosed removes that subscription, so
 * it ends whether the form closes through OK or Cancel. Each reply is turned into offsets from
 * CurrentOutlookExplorer's bounds. Only OK writes the controls back and saves them; Cancel closes
 * through its DialogResult without saving.
 */
using Solterix.Outlook;
using SelveNex.SolterixDesktop;
using System;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Office.Interop.Outlook;

namespace SelveNex.Forms;

public partial class SettingsForm : Form
{
    /// <summary>
    /// SetCurrentOffsets measures against this window, so it must be set before a position reply
    /// arrives.
    /// </summary>
    public Win32Window CurrentOutlookExplorer { get; set; }

    private ISolterixDesktopClient _solterixDesktopClient;
    public SettingsForm()
    {
        InitializeComponent();
    }

    private void SettingsForm_Load(object sender, EventArgs e)
    {
        _solterixDesktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();

        _solterixDesktopClient.Subscribe<WindowPosition>(SocketIoListenEventName.MainWindowPosition, SetCurrentOffsets);

        setWindowsPositionCheckBox.Checked = Settings.Instance.SetWindowPosition;
        followOutlookCheckBox.Checked = Settings.Instance.FollowOutlookPosition;
        numOffsetTop.Value = Settings.Instance.OffsetTop;
        numOffsetRight.Value = Settings.Instance.OffsetRight;
        numOffsetBottom.Value = Settings.Instance.OffsetBottom;
        numOffsetLeft.Value = Settings.Instance.OffsetLeft;

        // Repeats setWindowsPositionCheckBox_CheckedChanged, since setting Checked above raises
        // that event only when the value actually changes.
        offsetGroupBox.Enabled = setWindowsPositionCheckBox.Checked;
        followOutlookCheckBox.Enabled = setWindowsPositionCheckBox.Checked;
    }

    private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        _solterixDesktopClient.Unsubscribe(SocketIoListenEventName.MainWindowPosition);
    }

    private void SetCurrentOffsets(WindowPosition solterixDesktopWindowPosition)
    {
        var outlookExplorerRect = CurrentOutlookExplorer.GetWindowBounds();

        // Each offset is the gap between an edge of the desktop window and the same edge of the
        // Outlook window, positive when the desktop window lies inside; for Outlook at X 100, Y
        // 50, 1000 by 800 and the desktop window at X 700, Y 100, 300 by 600, top is 50, left 600,
        // bottom 850 − 700 = 150 and right 1100 − 1000 = 100.
        var offsetsTop = solterixDesktopWindowPosition.Y - outlookExplorerRect.Y;
        var offsetsLeft = solterixDesktopWindowPosition.X - outlookExplorerRect.X;
        var offsetsBottom = outlookExplorerRect.Y + outlookExplorerRect.Height - (solterixDesktopWindowPosition.Y + solterixDesktopWindowPosition.Height);
        var offsetsRight = outlookExplorerRect.X + outlookExplorerRect.Width - (solterixDesktopWindowPosition.X + solterixDesktopWindowPosition.Width);

        // Invoke runs the assignments on the form's UI thread; an offset outside the range the
        // designer gives these controls makes setting Value throw ArgumentOutOfRangeException.
        this.Invoke(new System.Action(() =>
        {
            numOffsetTop.Value = offsetsTop;
            numOffsetLeft.Value = offsetsLeft;
            numOffsetBottom.Value = offsetsBottom;
            numOffsetRight.Value = offsetsRight;
        }));
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        Settings.Instance.SetWindowPosition = setWindowsPositionCheckBox.Checked;
        Settings.Instance.FollowOutlookPosition = followOutlookCheckBox.Checked;
        Settings.Instance.OffsetTop = (int)numOffsetTop.Value;
        Settings.Instance.OffsetRight = (int)numOffsetRight.Value;
        Settings.Instance.OffsetBottom = (int)numOffsetBottom.Value;
        Settings.Instance.OffsetLeft = (int)numOffsetLeft.Value;

        Settings.Instance.Save();

        Close();
    }

    private void setWindowsPositionCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        offsetGroupBox.Enabled = setWindowsPositionCheckBox.Checked;
        followOutlookCheckBox.Enabled = setWindowsPositionCheckBox.Checked;
    }

    private void getOffsetsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // The answer arrives later through the MainWindowPosition subscription.
        _solterixDesktopClient.GetMainWindowPosition();
    }
}
