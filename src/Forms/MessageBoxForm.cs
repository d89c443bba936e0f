/*
 * Shows modal message dialogs of four kinds: Confirm, with Yes and No buttons and an optional
 * don't-ask-again box, and Information, Warning and Error, each with one OK button. Each static
 * helper creates a new form, sets MessageBoxType, the message text and which buttons and check box
 * are visible. It then blocks in ShowDialog on the given owner, and the form is disposed when the
 * using block ends. The button handlers close the dialog by setting DialogResult, and
 * buttonAccept_Click chooses its value from MessageBoxType.
 */
using System;
using System.Windows.Forms;
using SelveNex.Properties;

namespace SelveNex.Forms;

public partial class MessageBoxForm : Form
{
    /// <summary>
    /// Set only by the static helpers before the form is shown; buttonAccept_Click reads it to
    /// choose between Yes and OK.
    /// </summary>
    public MessageBoxType MessageBoxType { get; private set; }

    public MessageBoxForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Setting DialogResult on a form shown with ShowDialog closes it and becomes ShowDialog's
    /// return value, so Confirm yields Yes here while the other kinds yield OK, which their helpers
    /// ignore.
    /// </summary>
    private void buttonAccept_Click(object sender, EventArgs e)
    {
        if (MessageBoxType == MessageBoxType.Confirm)
        {
            DialogResult = DialogResult.Yes;
        } 
        else
        {
            DialogResult = DialogResult.OK;
        }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.No;
    }

    public static DialogResult Confirm(string text, IWin32Window owner)
    {
        return Confirm(text, false, out _, owner);
    }

    /// <summary>
    /// showDontAskMeAgain only decides whether the box is visible; when it is hidden the user
    /// cannot tick it, so dontAskMeAgainValue stays false because the designer leaves it unchecked.
    /// </summary>
    public static DialogResult Confirm(string text, bool showDontAskMeAgain, out bool dontAskMeAgainValue, IWin32Window owner)
    {
        using (var messageBoxForm = new MessageBoxForm())
        {
            messageBoxForm.MessageBoxType = MessageBoxType.Confirm;
            messageBoxForm.labelMessage.Text = text;
            messageBoxForm.buttonAccept.Text = I18n.GetText("Yes");
            messageBoxForm.buttonAccept.Visible = true;
            messageBoxForm.buttonCancel.Text = I18n.GetText("No");
            messageBoxForm.buttonCancel.Visible = true;
            messageBoxForm.dontAskAgainCheckBox.Text = I18n.Localize("I18N_DONT_ASK_AGAIN");
            messageBoxForm.dontAskAgainCheckBox.Visible = showDontAskMeAgain;

            var result = messageBoxForm.ShowDialog(owner);

            // Read after ShowDialog returns but still inside the using block, because the form and
            // its controls are disposed once the block ends.
            dontAskMeAgainValue = messageBoxForm.dontAskAgainCheckBox.Checked;

            return result;
        }
    }

    public static void ShowInformation(string text, IWin32Window owner)
    {
        using (var messageBoxForm = new MessageBoxForm())
        {
            messageBoxForm.MessageBoxType = MessageBoxType.Information;
            messageBoxForm.labelMessage.Text = text;            
            messageBoxForm.buttonCancel.Visible = false;
            messageBoxForm.buttonAccept.Text = "OK";
            messageBoxForm.buttonAccept.Visible = true;
            messageBoxForm.dontAskAgainCheckBox.Visible = false;

            messageBoxForm.ShowDialog(owner);
        }
    }

    public static void ShowWarning(string text, IWin32Window owner)
    {
        using (var messageBoxForm = new MessageBoxForm())
        {
            messageBoxForm.MessageBoxType = MessageBoxType.Warning;
            messageBoxForm.labelMessage.Text = text;
            messageBoxForm.buttonCancel.Visible = false;
            messageBoxForm.buttonAccept.Text = "OK";
            messageBoxForm.buttonAccept.Visible = true;
            messageBoxForm.dontAskAgainCheckBox.Visible = false;

            messageBoxForm.ShowDialog(owner);
        }
    }

    public static void ShowError(string text, IWin32Window owner)
    {
        using (var messageBoxForm = new MessageBoxForm())
        {
            messageBoxForm.MessageBoxType = MessageBoxType.Error;
            messageBoxForm.labelMessage.Text = text;
            messageBoxForm.buttonCancel.Visible = false;
            messageBoxForm.buttonAccept.Text = "OK";
            messageBoxForm.buttonAccept.Visible = true;
            messageBoxForm.dontAskAgainCheckBox.Visible = false;

            messageBoxForm.ShowDialog(owner);
        }
    }
}
