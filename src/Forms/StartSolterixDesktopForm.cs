/*
 * Asks before starting SOLTERIX Desktop, then shows a modal form that launches the program and
 * waits for the desktop client to connect. The dialog ends with OK once a connection exists. It
 * ends with Cancel when the launch fails or the user presses Cancel. The Connected subscription
 * made when the form is shown is removed again when it closes.
 */
using System;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using SelveNex.SolterixDesktop;

namespace SelveNex.Forms;

public partial class StartSolterixDesktopForm : Form
{
    /// <summary>
    /// Set in the Shown handler; FormClosed uses it to detach HandleConnected.
    /// </summary>
    private ISolterixDesktopClient _solterixDesktopClient;

    public StartSolterixDesktopForm()
    {
        InitializeComponent();

        labelMessage.Text = I18n.GetText("StartingSOLTERIXDesktop");
        buttonCancel.Text = I18n.GetText("Cancel");
    }

    /// <summary>
    /// Asks whether to start SOLTERIX Desktop, starts it and waits for its connection. Returns true
    /// once connected; false when the user declines or cancels, or the program cannot be started.
    /// </summary>
    public static bool ShowStartSolterixDesktopDialog(IWin32Window owner)
    {
        if (MessageBoxForm.Confirm(I18n.GetText("SOLTERIXDesktopIsNotRunningDoYouWantToStartSOLTERIXDesktopNow"), owner) != DialogResult.Yes)
        {
            return false;
        }

        using (var form = new StartSolterixDesktopForm())
        {
            return form.ShowDialog(owner) == DialogResult.OK;
        }
    }

    private void StartSolterixDesktopForm_Shown(object sender, EventArgs e)
    {
        _solterixDesktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();
        // Subscribed before launching so a connection made during the launch raises
        // HandleConnected; the IsConnected check below covers a connection that already existed.
        _solterixDesktopClient.Connected += HandleConnected;

        try
        {
            if (SolterixDesktopApplication.LaunchApplication() == false)
            {
                // Throwing sends the not-found case down the same error path as an exception from
                // the launch itself.
                throw new Exception(I18n.GetText("SOLTERIXDesktopNotFoundPleaseMakeSureSOLTERIXDesktopIsInstalled"));
            }
        }
        catch (Exception ex)
        {
            MessageBoxForm.ShowError(ex.Message, this);
            // Setting DialogResult on a modal form closes it, so ShowStartSolterixDesktopDialog
            // returns false.
            DialogResult = DialogResult.Cancel;
            return;
        }

        labelMessage.Text = I18n.GetText("WaitingForConnection");
        if (_solterixDesktopClient.IsConnected)
        {
            // Already connected, so no Connected event may follow; the dialog closes with OK here.
            DialogResult = DialogResult.OK;
        }
    }

    private void HandleConnected(object sender, EventArgs e)
    {
        // BeginInvoke sets the result on the form's thread without blocking the thread that raised
        // Connected.
        BeginInvoke(new Action(() => { DialogResult = DialogResult.OK; }));
    }

    private void StartSolterixDesktopForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Detaches the handler so later connections no longer call BeginInvoke on this closed
        // form.
        _solterixDesktopClient.Connected -= HandleConnected;
    }
}
