/*
 * Shows a placeholder dialog with a waiting message while the desktop client displays its address
 * blacklist dialog for the given addresses, placed using this form's bounds. ShowInstanceDialog
 * keeps the form in the static Instance, blocks in ShowDialog, then disposes it and clears
 * Instance. CloseInstanceDialog uses Instance to close the form through Invoke, which runs the
 * close on the form's UI thread.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Extensions.DependencyInjection;
using Solterix.Outlook;
using SelveNex.SolterixDesktop;

namespace SelveNex.Forms;

public partial class SenderBlacklistForm : Form
{
    public static SenderBlacklistForm Instance;

    private List<string> _addresses;

    public SenderBlacklistForm()
    {
        InitializeComponent();

        labelMessage.Text = I18n.GetText("WaitingForSOLTERIXDesktop");
    }

    public static void ShowInstanceDialog(IWin32Window owner, IEnumerable<string> addresses)
    {
        Instance = new SenderBlacklistForm();
        // ToList takes a copy of the sequence at this point, so the Shown handler works on a fixed
        // list.
        Instance._addresses = addresses.ToList();

        Instance.ShowDialog(owner);

        Instance.Dispose();

        Instance = null;
    }

    public static void CloseInstanceDialog()
    {
        if (Instance == null)
        {
            return;
        }

        Instance.Invoke(new System.Action(() => { Instance.Close(); }));
    }

    private void SenderBlacklistForm_Shown(object sender, System.EventArgs e)
    {
        var solterixDesktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();
        var bounds = new Rectangle(Location, Size);
        solterixDesktopClient.ShowAddressBlacklistDialog(bounds, _addresses);
    }
}
