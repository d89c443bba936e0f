/*
 * Shows a dialog that gathers the sender addresses of the mails selected in the active Outlook
 * explorer and adds them, or their domains, as entries to the appliance blacklist. When the form
 * is shown, group policy may fix the domain checkbox and a "Loading" placeholder fills the list.
 * The selection is read on the first timer tick. The gathered addresses are kept in a field, and
 * the checked list is rebuilt from that field each time the checkbox changes. OK asks for
 * confirmation only when entries are checked, then sends them one by one; a failure shows the
 * error and keeps the dialog open.
 */
using AddinExpress.OL;
using DevExpress.XtraEditors.Controls;
using Microsoft.Office.Interop.Outlook;
using Solterix.Appliance.Api.Types;
using SelveNex.Forms;
using SolterixGuiViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

#nullable enable
namespace SelveNex {
    
    public class BlacklistingForm : Form {
        private _Application outlookApp;
        /// <summary>
        /// Distinct, lower-cased sender addresses that passed the email check, read from the
        /// current selection. The checked list is always rebuilt from this field, never from
        /// Outlook directly.
        /// </summary>
        private List<string> addresses = new List<string>();

        private System.ComponentModel.IContainer? components;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControl;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.CheckEdit cbBlacklistDomains;
        private System.Windows.Forms.Timer timerDelay;

        public BlacklistingForm(_Application outlookApp) {
            InitializeComponent();
            this.outlookApp = outlookApp;
        }

        /// <summary>
        /// Policy is applied first so the checkbox state is settled before any list is built; the
        /// placeholder and disabled list then stand until the timer tick replaces them.
        /// </summary>
        private void BlacklistingForm_Shown(object sender, EventArgs e) {
            ApplyPolicy();

            checkedListBoxControl.Items.Add(I18n.GetText("Loading"));
            checkedListBoxControl.Enabled = false;
            // Starting the timer lets this handler return, so the dialog paints with the
            // placeholder before the possibly slow selection read runs.
            timerDelay.Enabled = true;
        }

        private void timerDelay_Tick(object sender, EventArgs e) {
            // The timer is stopped at once so the selection is read only once per showing.
            timerDelay.Enabled = false;

            UpdateAddressListFromSelection();
            UpdateCheckList();

            checkedListBoxControl.Enabled = true;
        }

        /// <summary>
        /// When DisableABL is set, domain mode is forced on and locked. When only DisableDBL is
        /// set, address mode is forced and locked, and DisableABL wins if both are set. With
        /// neither, the user may toggle the checkbox.
        /// </summary>
        private void ApplyPolicy() {
            if (App.Instance.GroupPolicy.SpamfinderFilterListsRules.DisableABL) {
                cbBlacklistDomains.Checked = true;
                cbBlacklistDomains.Enabled = false;
            } else if (App.Instance.GroupPolicy.SpamfinderFilterListsRules.DisableDBL) {
                cbBlacklistDomains.Checked = false;
                cbBlacklistDomains.Enabled = false;
            }
        }

        private void UpdateAddressListFromSelection() {
            MailItem? mail = null;

            Explorer? explorer = outlookApp.ActiveExplorer();

            try {
                addresses.Clear();

                if (explorer != null) {
                    foreach (object item in explorer.Selection) {
                        try {
                            mail = item as Microsoft.Office.Interop.Outlook.MailItem;
                            if (mail == null) {
                                continue;
                            }

                            if (mail.SenderEmailAddress != null) {
                                string address = mail.SenderEmailAddress.ToLower();
                                if (SolterixGuiViews.Utils.IsValidEmail(address)) {
                                    if (!addresses.Contains(address)) {
                                        addresses.Add(address);
                                    }
                                }
                            }
                        } finally {
                            // Each selected item is released here, including items skipped by the
                            // continue above and items whose reading threw.
                            if (item != null) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
                            }
                        }
                    }
                }

            } finally {
                if (explorer != null) {
                    // The explorer is released last, after all of its selection items.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(explorer);
                }
            }
        }

        private void UpdateCheckList() {
            checkedListBoxControl.Items.Clear();

            foreach (string address in addresses) {
                if (cbBlacklistDomains.Checked) {
                    string domain = address.Split('@')[1];
                    if (!checkedListBoxControl.Items.Contains(domain)) {
                        checkedListBoxControl.Items.Add(domain, true);
                    }
                } else {
                    checkedListBoxControl.Items.Add(address, true);
                }
            }
        }

        private void cbBlacklistDomains_CheckedChanged(object sender, EventArgs e) {
            // Rebuilding from the stored addresses resets any entries the user had unchecked back
            // to checked.
            UpdateCheckList();
        }

        private void cancelBtn_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// A "No" answer to the confirmation leaves the dialog open. Exceptions from the requests
        /// are caught here and shown, because this async void handler has no caller to pass them
        /// to.
        /// </summary>
        private async void btnOK_Click(object sender, EventArgs e) {
            if (checkedListBoxControl.CheckedItems.Count > 0) {
                if (MessageBoxForm.Confirm(I18n.GetText("DoYouWantToAddTheSelectedEntriesToYourBlacklist"), false, out _, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow()) == DialogResult.Yes) {
                    try {
                        await AddEntriesToBlacklist();

                        DialogResult = DialogResult.OK;
                        Close();
                    } catch (Exception ex) {
                        MessageBoxForm.ShowError(ex.Message, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow());
                    }
                }
            } else {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Each checked entry is sent as its own awaited request, in list order. If one request
        /// throws, the entries sent before it remain on the appliance. The checkbox decides per
        /// entry whether a domain or an address entry is built. The dialog takes no input until the
        /// requests are done.
        /// </summary>
        private async Task AddEntriesToBlacklist() {
            UseWaitCursor = true;
            Enabled = false;
            try {
                foreach (ListBoxItem item in checkedListBoxControl.CheckedItems) {
                    if (cbBlacklistDomains.Checked) {
                        // Domain and address entries get the same fixed Id, ValidTo, Description
                        // and Action values; only the sender field differs.
                        DomainListEntry entry = new DomainListEntry {
                            Id = -1,
                            SenderDomain = item.Value.ToString(),
                            ValidTo = new DateTime(2099, 12, 31),
                            Description = "Added by Outlook-AddIn",
                            Action = 30
                        };
                        await App.Instance.Client.AddDomainListEntryAsync(entry, false);
                    } else {
                        AddressListEntry entry = new AddressListEntry {
                            Id = -1,
                            SenderAddress = item.Value.ToString(),
                            ValidTo = new DateTime(2099, 12, 31),
                            Description = "Added by Outlook-AddIn",
                            Action = 30
                        };
                        await App.Instance.Client.AddAddressListEntryAsync(entry, false);
                    }
                }
            } finally {
                // The wait cursor is cleared and the dialog enabled again even when a request throws.
                UseWaitCursor = false;
                Enabled = true;
            }
        }

        /// <summary>
        /// Shows the dialog modally and disposes it on return; the dialog result is not passed back
        /// to the caller.
        /// </summary>
        public static void Blacklist(_Application outlookApp) {
            using (BlacklistingForm dialog = new BlacklistingForm(outlookApp)) {
                dialog.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources and wires the Shown, timer Tick, CheckedChanged and
        /// button Click handlers. Enter maps to btnOK and Escape to cancelBtn.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlacklistingForm));
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            panelControl2 = new DevExpress.XtraEditors.PanelControl();
            groupControl1 = new DevExpress.XtraEditors.GroupControl();
            checkedListBoxControl = new DevExpress.XtraEditors.CheckedListBoxControl();
            panelControl3 = new DevExpress.XtraEditors.PanelControl();
            groupControl2 = new DevExpress.XtraEditors.GroupControl();
            cbBlacklistDomains = new DevExpress.XtraEditors.CheckEdit();
            timerDelay = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkedListBoxControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControl2).BeginInit();
            groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbBlacklistDomains.Properties).BeginInit();
            SuspendLayout();

            // panelControl1
            panelControl1.Controls.Add(cancelBtn);
            panelControl1.Controls.Add(btnOK);
            resources.ApplyResources(panelControl1, "panelControl1");
            panelControl1.Name = "panelControl1";

            // cancelBtn
            resources.ApplyResources(cancelBtn, "cancelBtn");
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Click += new EventHandler(cancelBtn_Click);

            // btnOK
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.Click += new EventHandler(btnOK_Click);

            // panelControl2
            panelControl2.BorderStyle = BorderStyles.NoBorder;
            panelControl2.Controls.Add(groupControl1);
            panelControl2.Controls.Add(panelControl3);
            panelControl2.Controls.Add(groupControl2);
            resources.ApplyResources(panelControl2, "panelControl2");
            panelControl2.Name = "panelControl2";

            // groupControl1
            groupControl1.Controls.Add(checkedListBoxControl);
            resources.ApplyResources(groupControl1, "groupControl1");
            groupControl1.Name = "groupControl1";

            // checkedListBoxControl
            resources.ApplyResources(checkedListBoxControl, "checkedListBoxControl");
            checkedListBoxControl.Name = "checkedListBoxControl";

            // panelControl3
            panelControl3.BorderStyle = BorderStyles.NoBorder;
            resources.ApplyResources(panelControl3, "panelControl3");
            panelControl3.Name = "panelControl3";

            // groupControl2
            groupControl2.Controls.Add(cbBlacklistDomains);
            resources.ApplyResources(groupControl2, "groupControl2");
            groupControl2.Name = "groupControl2";

            // cbBlacklistDomains
            resources.ApplyResources(cbBlacklistDomains, "cbBlacklistDomains");
            cbBlacklistDomains.Name = "cbBlacklistDomains";
            cbBlacklistDomains.Properties.Caption = resources.GetString("cbBlacklistDomains.Properties.Caption");
            cbBlacklistDomains.CheckedChanged += new EventHandler(cbBlacklistDomains_CheckedChanged);

            // timerDelay
            timerDelay.Tick += new EventHandler(timerDelay_Tick);

            // BlacklistingForm
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelBtn;
            Controls.Add(panelControl2);
            Controls.Add(panelControl1);
            Name = "BlacklistingForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Shown += new EventHandler(BlacklistingForm_Shown);

            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkedListBoxControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl3).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControl2).EndInit();
            groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbBlacklistDomains.Properties).EndInit();
            ResumeLayout(false);
        }

    }
}
