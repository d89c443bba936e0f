/*
 * Shows a modal waiting window while SOLTERIX Desktop runs its mail archiving dialog. Once the
 * form is shown, it hands its own bounds to the desktop client. It stays open until
 * CloseInstanceDialog closes it, after which ShowInstanceDialog disposes it and clears Instance.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using SelveNex.SolterixDesktop;

namespace SelveNex.Forms;

public partial class ArchiveMailsForm : Form
{
    /// <summary>
    /// Non-null only from its creation in ShowInstanceDialog until the disposal after that dialog
    /// returns.
    /// </summary>
    public static ArchiveMailsForm Instance;

    public ArchiveMailsForm()
    {
        InitializeComponent();

        labelMessage.Text = I18n.GetText("WaitingForSOLTERIXDesktop");
    }

    public static void ShowInstanceDialog(IWin32Window owner)
    {
        Instance = new ArchiveMailsForm();

        // Blocks until CloseInstanceDialog closes the form.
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

        // Invoke runs Close on the form's own UI thread, so the call can come from another thread.
        Instance.Invoke(new System.Action(() => { Instance.Close(); }));
    }

    private void ArchiveMailsForm_Shown(object sender, System.EventArgs e)
    {
        var solterixDesktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();
        // The mails to archive are those the archiving service holds.
        var owner = new Rectangle(Location, Size);
        solterixDesktopClient.ShowMailArchivingDialog(owner);
    }
}
