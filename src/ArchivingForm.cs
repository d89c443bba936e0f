/*
 * A modal dialog that gathers Outlook mail items into a grid, then hands each one to an
 * OutlookMailImporter and records an OK, warning or error state for every row. The static entry
 * points open it either for the explorer's current selection (a null folder) or for one folder,
 * optionally with its subfolders. Showing the form starts a one-shot timer whose tick fills
 * itemList with each mail's EntryID. The Start button later fetches every mail again by that
 * EntryID and the shared storeID, imports it and applies the chosen follow-up action. Both phases
 * run on the UI thread and call DoEvents, so the loops poll the cancel flag that the Cancel button
 * sets, and importIsRunning stops the form from closing meanwhile.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Office.Interop.Outlook;
using SelveNex.Forms;
using SelveNex.Properties;
using SolterixGuiViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelveNex
{
    public partial class ArchivingForm : Form
    {
        /// <summary>
        /// Rows shown in the grid. The list is bound directly, so changes to it or to its items
        /// only appear after RefreshDataSource or RefreshRow.
        /// </summary>
        private List<ArchiveMailData> itemList = new List<ArchiveMailData>();
        private _Application outlookApp;
        /// <summary>
        /// Folder given by the caller. Null means the explorer's selection is used instead. This
        /// class never releases it, so the caller keeps ownership.
        /// </summary>
        private MAPIFolder folder;
        /// <summary>
        /// Folder whose path is written into each new row. It must be set before that folder's
        /// mails are listed.
        /// </summary>
        private MAPIFolder currentFolder;
        /// <summary>
        /// Destination for Move to folder. It is a COM reference from the folder picker, held until
        /// it is replaced or the item is unchecked.
        /// </summary>
        private MAPIFolder targetFolderAfterArchiving;
        /// <summary>
        /// Store used to resolve every EntryID during archiving. It is taken from the first folder
        /// scanned, and subfolders reuse it.
        /// </summary>
        private string storeID;
        /// <summary>
        /// True while loading or archiving. The FormClosing handler refuses to close the form while
        /// it is set.
        /// </summary>
        private bool importIsRunning = false;
        private bool recursive = false;
        /// <summary>
        /// Set by a confirmed Cancel and never cleared. The code polls it after each listed mail
        /// and subfolder and before each archived row.
        /// </summary>
        private bool cancel = false;
        /// <summary>
        /// Rows taken up by the current run. It is counted before each row is handled, so the
        /// progress includes the row in work.
        /// </summary>
        private int processedMailCount;
        /// <summary>
        /// Tallies for the status bar. Each one is raised only by the matching SetItem method.
        /// </summary>
        private int errorCount, warningCount, okCount;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Binds the grid to the still empty itemList. Rows are added only later, by the timer tick
        /// after the form is shown.
        /// </summary>
        public ArchivingForm(_Application outlookApp, MAPIFolder folder, bool recursive)
        {
            InitializeComponent();

            this.outlookApp = outlookApp;
            this.folder = folder;
            this.recursive = recursive;

            gridControl.DataSource = itemList;
        }

        /// <summary>
        /// Enables Cancel for the loading phase and selects None as the default follow-up action,
        /// whose CheckedChanged handler sets the action menu's caption. The list is filled later
        /// from the timer tick, after this handler returns.
        /// </summary>
        private void ArchivingForm_Shown(object sender, EventArgs e)
        {
            InitStateImageComboBox();

            barButtonItemCancel.Enabled = true;
            barButtonItemStart.Enabled = false;
            barCheckItemNone.Checked = true;

            timerDelay.Enabled = true;
        }

        /// <summary>
        /// Adds one combo item per ArchiveState value. Each item gets a localized caption and the
        /// index of its icon in stateImages, from 0 for Pending to 3 for Error. These indexes must
        /// stay in step with the image list order and with gridView_CustomUnboundColumnData.
        /// </summary>
        private void InitStateImageComboBox()
        {
            var comboBoxRepositoryItem = (RepositoryItemImageComboBox)gridColumnImage.ColumnEdit;
            comboBoxRepositoryItem.Items.AddEnum(typeof(ArchiveState));
            foreach (ImageComboBoxItem comboBoxItem in comboBoxRepositoryItem.Items)
            {
                switch ((ArchiveState)comboBoxItem.Value)
                {
                    case ArchiveState.Pending:
                        comboBoxItem.Description = I18n.GetText("Pending");
                        comboBoxItem.ImageIndex = 0;
                        break;
                    case ArchiveState.OK:
                        comboBoxItem.Description = I18n.GetText("OK");
                        comboBoxItem.ImageIndex = 1;
                        break;
                    case ArchiveState.Warning:
                        comboBoxItem.Description = I18n.GetText("Warning");
                        comboBoxItem.ImageIndex = 2;
                        break;
                    case ArchiveState.Error:
                        comboBoxItem.Description = I18n.GetText("Error");
                        comboBoxItem.ImageIndex = 3;
                        break;
                }
            }
        }

        private void timerDelay_Tick(object sender, EventArgs e)
        {
            // The timer is switched off first because DoEvents during loading pumps messages, and
            // a still running timer could start this handler again.
            timerDelay.Enabled = false;

            UseWaitCursor = true;
            importIsRunning = true;

            try
            {
                itemList.Clear();

                // A null folder means the dialog was opened for the explorer's selection.
                if (folder == null)
                {
                    AddSelectedMailItemToList();
                }
                else
                {
                    AddFolderItemsToList(folder, recursive);
                }
            }
            catch (System.Exception ex)
            {
                // A failure ends loading but keeps the rows already added to itemList.
                MessageBoxForm.ShowError(ex.Message, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow());
            }
            finally
            {
                importIsRunning = false;
                UseWaitCursor = false;
            }

            // Rows were added to the bound list in place, so the grid is refreshed once here to
            // show all of them.
            gridControl.RefreshDataSource();
            UpdateProgressBar();

            // After a cancelled load Start stays disabled, so a partial list cannot be archived.
            if (!cancel)
            {
                barButtonItemStart.Enabled = true;
            }

            barButtonItemCancel.Enabled = false;
        }

        /// <summary>
        /// Stores the EntryID rather than the MailItem, so the COM object can be released right
        /// after listing and fetched again when archiving. FolderPath comes from currentFolder,
        /// which callers set first. DoEvents lets a Cancel click set the cancel flag between items.
        /// </summary>
        private void AddMailItemToList(MailItem mail)
        {
            var item = new ArchiveMailData(mail.EntryID);
            item.Subject = mail.Subject;
            item.FolderPath = currentFolder.FolderPath;
            item.Size = mail.Size;

            itemList.Add(item);
            UpdateProgressBar();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Lists only the MailItem entries of the active explorer's selection. Other item types
        /// fail the cast and are skipped. Every row gets the path of the explorer's current folder,
        /// and storeID is taken from that folder.
        /// </summary>
        private void AddSelectedMailItemToList()
        {
            MailItem mail = null;
            Explorer explorer = null;

            try
            {
                explorer = outlookApp.ActiveExplorer();

                if (explorer != null)
                {
                    currentFolder = explorer.CurrentFolder;
                    storeID = currentFolder.StoreID;

                    // Outlook COM collections are indexed from 1, so the loop runs from 1 through
                    // Count.
                    for (var i = 1; i <= explorer.Selection.Count; i++)
                    {
                        mail = explorer.Selection[i] as MailItem;
                        if (mail != null)
                        {
                            try
                            {
                                AddMailItemToList(mail);
                            }
                            finally
                            {
                                if (mail != null)
                                {
                                    Marshal.ReleaseComObject(mail);
                                }
                            }

                            if (cancel)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (explorer != null)
                {
                    Marshal.ReleaseComObject(explorer);
                }
            }
        }

        /// <summary>
        /// Lists a folder's own mails before descending, so currentFolder still names this folder
        /// while its rows are created. The recursion then points currentFolder at each subfolder.
        /// storeID is set only while it is empty, so a whole tree is archived against the top
        /// folder's store. A cancel stops the mail loop, skips the subfolders and breaks out of
        /// each enclosing level.
        /// </summary>
        private void AddFolderItemsToList(MAPIFolder folder, bool recursive)
        {
            MailItem mail = null;
            MAPIFolder subFolder = null;

            if (folder != null)
            {
                currentFolder = folder;
                if (string.IsNullOrEmpty(storeID))
                {
                    storeID = currentFolder.StoreID;
                }

                for (var i = 1; i <= folder.Items.Count; i++)
                {
                    mail = folder.Items[i] as MailItem;
                    if (mail != null)
                    {
                        try
                        {
                            AddMailItemToList(mail);
                        }
                        finally
                        {
                            if (mail != null)
                            {
                                Marshal.ReleaseComObject(mail);
                            }
                        }

                        if (cancel)
                        {
                            break;
                        }
                    }
                }

                if (recursive && !cancel)
                {
                    for (var i = 1; i <= folder.Folders.Count; i++)
                    {
                        subFolder = folder.Folders[i];

                        try
                        {
                            // Each subfolder is released only after its whole subtree has been
                            // listed.
                            AddFolderItemsToList(subFolder, recursive);
                        }
                        finally
                        {
                            if (subFolder != null)
                            {
                                Marshal.ReleaseComObject(subFolder);
                            }
                        }

                        if (cancel)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second phase, run from Start. It walks itemList in order, fetches each mail again,
        /// applies the size and archived-flag checks, imports the mail and records the result on
        /// the row. One importer instance serves all rows.
        /// </summary>
        private void ArchiveItems()
        {
            MailItem mail = null;
            // Limit in megabytes, where 0 means no limit. For example, 5 gives 5 * 1024 * 1024 =
            // 5,242,880 bytes, and the spin editor's maximum of 999 still fits in an int.
            var maxItemSize = Convert.ToInt32(barEditItemMaxSize.EditValue);
            // Read once, so the option stays fixed for the whole run. Start also disables its
            // control.
            var ignoreArchivedFlag = barCheckItemIgnoreArchivedFlag.Checked;

            var importer = new OutlookMailImporter();
            var nameSpace = outlookApp.GetNamespace("MAPI");

            try
            {
                foreach (var item in itemList)
                {
                    // Cancel returns at once and leaves the later rows untouched.
                    if (cancel)
                    {
                        return;
                    }

                    processedMailCount++;
                    item.ResultMsg = I18n.GetText("InProgress");
                    UpdateProgressBar();
                    System.Windows.Forms.Application.DoEvents();

                    // The lookup uses the shared storeID. An item that is not a MailItem yields
                    // null and is reported as not found.
                    mail = nameSpace.GetItemFromID(item.ItemEntryID, storeID) as MailItem;

                    try
                    {
                        if (mail != null)
                        {
                            // Oversized and already archived mails are skipped with continue. The
                            // enclosing finally still releases the mail.
                            if (maxItemSize > 0 && mail.Size > maxItemSize * 1024 * 1024)
                            {
                                SetItemError(item, I18n.GetText("ItemSizeTooLarge"));
                                UpdateGridControl(item);
                                UpdateProgressBar();
                                continue;
                            }

                            // Unless Ignore archived flag is checked, a mail that already carries
                            // the archived flag is reported as a warning and not imported again.
                            if (!ignoreArchivedFlag && OutlookUtils.HasArchivedFlag(mail))
                            {
                                SetItemWarning(item, I18n.GetText("ItemWasAlreadyArchived"));
                                UpdateGridControl(item);
                                UpdateProgressBar();
                                continue;
                            }

                            try
                            {
                                importer.ImportMail(mail);
                                switch (importer.State)
                                {
                                    case ArchiveState.OK:
                                        // Only an OK result triggers the follow-up action. Mails
                                        // with a warning or error stay where they are, unflagged.
                                        // A failed action makes the row an error instead.
                                        DoActionAfterArchiving(mail);
                                        SetItemOK(item, importer.ResultMessage);
                                        break;
                                    case ArchiveState.Warning:
                                        SetItemWarning(item, importer.ResultMessage);
                                        break;
                                    case ArchiveState.Error:
                                        SetItemError(item, importer.ResultMessage);
                                        break;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // An exception from the import or the follow-up action marks only
                                // this row as an error, and the loop goes on.
                                SetItemError(item, ex.Message);
                            }

                            // Called for every row that reached the importer, before the next row
                            // reuses the same instance.
                            importer.Reset();
                        }
                        else
                        {
                            SetItemError(item, I18n.GetText("MessageNotFound"));
                        }

                        UpdateGridControl(item);
                        UpdateProgressBar();
                    }
                    finally
                    {
                        if (mail != null)
                        {
                            Marshal.ReleaseComObject(mail);
                        }
                    }
                }
            }
            finally
            {
                if (nameSpace != null)
                {
                    Marshal.ReleaseComObject(nameSpace);
                }
            }
        }

        /// <summary>
        /// Recomputes the caption, the bar and the counters from the fields on every call. For
        /// example, 3 of 12 rows gives 25 percent. The bar is shown only when its value is above
        /// zero, so it stays hidden while listing, when processedMailCount is still 0.
        /// </summary>
        private void UpdateProgressBar()
        {
            barStaticItemProgress.Caption = I18n.GetTextFormat("Progress0Of1", new object[] { processedMailCount, itemList.Count });

            barEditItemProgressBar.EditValue = (double)processedMailCount / itemList.Count * 100;
            if ((double)barEditItemProgressBar.EditValue > 0)
            {
                barEditItemProgressBar.Visibility = BarItemVisibility.Always;
            }
            else
            {
                barEditItemProgressBar.Visibility = BarItemVisibility.Never;
            }

            barStaticItemErrorCount.Caption = I18n.GetTextFormat("Errors0", new object[] { errorCount });
            barStaticItemWarningCount.Caption = I18n.GetTextFormat("Warnings0", new object[] { warningCount });
            barStaticItemOkCount.Caption = I18n.GetTextFormat("OK0", new object[] { okCount });
        }

        /// <summary>
        /// Maps the row's list index to a grid row handle, repaints that row and scrolls it into
        /// view.
        /// </summary>
        private void UpdateGridControl(ArchiveMailData item)
        {
            var rowHandle = gridView.GetRowHandle(itemList.IndexOf(item));
            gridView.RefreshRow(rowHandle);
            gridView.MakeRowVisible(rowHandle);
        }

        /// <summary>
        /// Follow-up for a mail whose import was OK, chosen by whichever of the three grouped check
        /// items is on. None and Move to folder set the archived flag, which ArchiveItems tests on
        /// later runs. A move happens only when a target folder was resolved. Delete ignores any
        /// exception from Delete, so the row can still be marked OK.
        /// </summary>
        private void DoActionAfterArchiving(MailItem mail)
        {
            if (barCheckItemNone.Checked)
            {
                OutlookUtils.SetArchivedFlag(mail);
            }
            else if (barCheckItemMoveToFolder.Checked)
            {
                OutlookUtils.SetArchivedFlag(mail);
                if (targetFolderAfterArchiving != null)
                {
                    mail.Move(targetFolderAfterArchiving);
                }
            }
            else if (barCheckItemDeleteMail.Checked)
            {
                try
                {
                    mail.Delete();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The three setters keep row state, message and the status counters in step. ArchiveItems
        /// calls at most one of them per row.
        /// </summary>
        private void SetItemOK(ArchiveMailData item, string message)
        {
            item.State = ArchiveState.OK;
            item.ResultMsg = message;
            okCount++;
        }

        private void SetItemWarning(ArchiveMailData item, string message)
        {
            item.State = ArchiveState.Warning;
            item.ResultMsg = message;
            warningCount++;
        }

        private void SetItemError(ArchiveMailData item, string message)
        {
            item.State = ArchiveState.Error;
            item.ResultMsg = message;
            errorCount++;
        }

        /// <summary>
        /// Formats the Size column as a byte count. The cast requires the row's Size value to be
        /// boxed as a long.
        /// </summary>
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == gridColumnSize)
            {
                e.DisplayText = SolterixGuiViews.Utils.FormatBytes((long)e.Value);
            }
        }

        /// <summary>
        /// Supplies a state icon for the image column, using the same order from 0 to 3 as
        /// InitStateImageComboBox.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                var row = (ArchiveMailData)e.Row;
                if (e.Column == gridColumnImage)
                {
                    switch (row.State)
                    {
                        case ArchiveState.Pending:
                            e.Value = stateImages.Images[0];
                            break;
                        case ArchiveState.OK:
                            e.Value = stateImages.Images[1];
                            break;
                        case ArchiveState.Warning:
                            e.Value = stateImages.Images[2];
                            break;
                        case ArchiveState.Error:
                            e.Value = stateImages.Images[3];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Move and Delete first need a Yes in a confirmation, and the move prompt shows the target
        /// folder's path. Start and the option controls are then disabled and are not enabled
        /// again, so each dialog archives its list at most once. Only Cancel is switched off when
        /// the run ends.
        /// </summary>
        private void barButtonItemStart_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (barCheckItemMoveToFolder.Checked)
            {
                if (MessageBoxForm.Confirm(I18n.GetTextFormat("AfterArchivingItemsTheyWillBeMovedToTheFollowingFolderDoYouWantToContinue", new object[] { targetFolderAfterArchiving?.FolderPath }), false, out _, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow()) != DialogResult.Yes)
                {
                    return;
                }
            }
            else if (barCheckItemDeleteMail.Checked)
            {
                if (MessageBoxForm.Confirm(I18n.GetText("AfterArchivingItemsTheyWillBeDeletedDoYouWantToContinue"), false, out _, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow()) != DialogResult.Yes)
                {
                    return;
                }
            }

            barButtonItemCancel.Enabled = true;
            barButtonItemStart.Enabled = false;
            barSubItemActionAfterArchiving.Enabled = false;
            barEditItemMaxSize.Enabled = false;
            barCheckItemIgnoreArchivedFlag.Enabled = false;
            UseWaitCursor = true;
            importIsRunning = true;

            try
            {
                ArchiveItems();
            }
            catch (System.Exception ex)
            {
                MessageBoxForm.ShowError(ex.Message, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow());
            }
            finally
            {
                importIsRunning = false;
                UseWaitCursor = false;
            }

            barButtonItemCancel.Enabled = false;
        }

        /// <summary>
        /// Only sets the flag. The running loop notices it at its next check, after DoEvents has
        /// delivered this click.
        /// </summary>
        private void barButtonItemCancel_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBoxForm.Confirm(I18n.GetText("DoYouWantToCancelTheMessageArchiving"), false, out _, AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow()) == DialogResult.Yes)
            {
                cancel = true;
                barButtonItemCancel.Enabled = false;
            }
        }

        /// <summary>
        /// The three action items share GroupIndex 1, so only one of them is checked at a time.
        /// Each handler updates the action menu's caption, icon and hint when its item becomes
        /// checked.
        /// </summary>
        private void barCheckItemNone_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (barCheckItemNone.Checked)
            {
                barSubItemActionAfterArchiving.Caption = I18n.GetText("None");
                barSubItemActionAfterArchiving.Glyph = Properties.Resources.mail;
                barSubItemActionAfterArchiving.Hint = I18n.GetText("NoActionWillBeDoneAfterArchiving");
            }
        }

        /// <summary>
        /// Checking this item asks for a target folder. If the dialog is cancelled or returns no
        /// IDs, None is checked instead, which unchecks this item through the shared group.
        /// Unchecking releases the held folder.
        /// </summary>
        private void barCheckItemMoveToFolder_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (barCheckItemMoveToFolder.Checked)
            {
                using (var form = new SelectMapiFolderForm(outlookApp))
                {
                    if (form.ShowDialog() == DialogResult.OK && form.FolderEntryID != null && form.StoreID != null)
                    {
                        // The previous target is released before a new one is looked up, so only
                        // one folder reference is held at a time.
                        if (targetFolderAfterArchiving != null)
                        {
                            Marshal.ReleaseComObject(targetFolderAfterArchiving);
                            targetFolderAfterArchiving = null;
                        }

                        var nameSpace = outlookApp.GetNamespace("MAPI");

                        try
                        {
                            targetFolderAfterArchiving = nameSpace.GetFolderFromID(form.FolderEntryID, form.StoreID);
                            if (targetFolderAfterArchiving != null)
                            {
                                barSubItemActionAfterArchiving.Caption = I18n.GetText("MoveToFolder");
                                barSubItemActionAfterArchiving.Glyph = Properties.Resources.mail_forward;
                                barSubItemActionAfterArchiving.Hint = targetFolderAfterArchiving.FolderPath;
                            }
                        }
                        finally
                        {
                            if (nameSpace != null)
                            {
                                Marshal.ReleaseComObject(nameSpace);
                            }
                        }
                    }
                    else
                    {
                        barCheckItemNone.Checked = true;
                    }
                }
            }
            else
            {
                if (targetFolderAfterArchiving != null)
                {
                    Marshal.ReleaseComObject(targetFolderAfterArchiving);
                    targetFolderAfterArchiving = null;
                }
            }
        }

        private void barCheckItemDeleteMail_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (barCheckItemDeleteMail.Checked)
            {
                barSubItemActionAfterArchiving.Caption = I18n.GetText("DeleteMail");
                barSubItemActionAfterArchiving.Glyph = Properties.Resources.mail_delete;
                barSubItemActionAfterArchiving.Hint = I18n.GetText("MailsWillBeDeletedAfterArchiving");
            }
        }

        /// <summary>
        /// Closing is refused while loading or archiving runs.
        /// </summary>
        private void ArchivingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = importIsRunning;
        }

        /// <summary>
        /// Opens the dialog modally for the explorer's current selection.
        /// </summary>
        public static void ArchiveMessages(_Application outlookApp)
        {
            using (var form = new ArchivingForm(outlookApp, null, false))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the dialog modally for one folder, and for its subfolders too when recursive is
        /// true. The caller keeps ownership of folder.
        /// </summary>
        public static void ArchiveFolder(_Application outlookApp, MAPIFolder folder, bool recursive)
        {
            using (var form = new ArchivingForm(outlookApp, folder, recursive))
            {
                form.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchivingForm));
            barManager = new DevExpress.XtraBars.BarManager();
            bar1 = new DevExpress.XtraBars.Bar();
            barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            barSubItemActionAfterArchiving = new DevExpress.XtraBars.BarSubItem();
            barCheckItemNone = new DevExpress.XtraBars.BarCheckItem();
            barCheckItemMoveToFolder = new DevExpress.XtraBars.BarCheckItem();
            barCheckItemDeleteMail = new DevExpress.XtraBars.BarCheckItem();
            barSubItemOptions = new DevExpress.XtraBars.BarSubItem();
            barEditItemMaxSize = new DevExpress.XtraBars.BarEditItem();
            repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            barCheckItemIgnoreArchivedFlag = new DevExpress.XtraBars.BarCheckItem();
            barButtonItemStart = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemCancel = new DevExpress.XtraBars.BarButtonItem();
            bar3 = new DevExpress.XtraBars.Bar();
            barStaticItemProgress = new DevExpress.XtraBars.BarStaticItem();
            barEditItemProgressBar = new DevExpress.XtraBars.BarEditItem();
            repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            barStaticItemErrorCount = new DevExpress.XtraBars.BarStaticItem();
            barStaticItemWarningCount = new DevExpress.XtraBars.BarStaticItem();
            barStaticItemOkCount = new DevExpress.XtraBars.BarStaticItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            gridControl = new DevExpress.XtraGrid.GridControl();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnImage = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            stateImages = new System.Windows.Forms.ImageList();
            gridColumnSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnSize = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnResult = new DevExpress.XtraGrid.Columns.GridColumn();
            barEditItemIgnoreArchivedFlag = new DevExpress.XtraBars.BarEditItem();
            barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            timerDelay = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemImageComboBox1)).BeginInit();
            SuspendLayout();
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowQuickCustomization = false;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1, bar3 });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barStaticItemProgress, barSubItemOptions, barButtonItemStart, barButtonItemCancel, barEditItemMaxSize, barCheckItemIgnoreArchivedFlag, barSubItemActionAfterArchiving, barStaticItem1, barCheckItemNone, barCheckItemMoveToFolder, barCheckItemDeleteMail, barStaticItemErrorCount, barStaticItemWarningCount, barStaticItemOkCount, barEditItemProgressBar });
            barManager.MaxItemId = 20;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboBox1, repositoryItemSpinEdit1, repositoryItemCheckEdit1, repositoryItemSpinEdit2, repositoryItemProgressBar1 });
            barManager.StatusBar = bar3;
            // 
            // bar1
            // 
            bar1.BarName = "Befehle";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barStaticItem1, DevExpress.XtraBars.BarItemPaintStyle.Standard), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barSubItemActionAfterArchiving, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barSubItemOptions, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barButtonItemStart, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barButtonItemCancel, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph) });
            bar1.OptionsBar.DisableClose = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // barStaticItem1
            // 
            barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(barStaticItem1, "barStaticItem1");
            barStaticItem1.Id = 12;
            barStaticItem1.Name = "barStaticItem1";
            barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barSubItemActionAfterArchiving
            // 
            resources.ApplyResources(barSubItemActionAfterArchiving, "barSubItemActionAfterArchiving");
            barSubItemActionAfterArchiving.Glyph = Properties.Resources.mail;
            barSubItemActionAfterArchiving.Id = 11;
            barSubItemActionAfterArchiving.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barCheckItemNone), new DevExpress.XtraBars.LinkPersistInfo(barCheckItemMoveToFolder), new DevExpress.XtraBars.LinkPersistInfo(barCheckItemDeleteMail) });
            barSubItemActionAfterArchiving.Name = "barSubItemActionAfterArchiving";
            // 
            // barCheckItemNone
            // 
            resources.ApplyResources(barCheckItemNone, "barCheckItemNone");
            barCheckItemNone.GroupIndex = 1;
            barCheckItemNone.Id = 13;
            barCheckItemNone.Name = "barCheckItemNone";
            barCheckItemNone.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(barCheckItemNone_CheckedChanged);
            // 
            // barCheckItemMoveToFolder
            // 
            resources.ApplyResources(barCheckItemMoveToFolder, "barCheckItemMoveToFolder");
            barCheckItemMoveToFolder.GroupIndex = 1;
            barCheckItemMoveToFolder.Id = 14;
            barCheckItemMoveToFolder.Name = "barCheckItemMoveToFolder";
            barCheckItemMoveToFolder.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(barCheckItemMoveToFolder_CheckedChanged);
            // 
            // barCheckItemDeleteMail
            // 
            resources.ApplyResources(barCheckItemDeleteMail, "barCheckItemDeleteMail");
            barCheckItemDeleteMail.GroupIndex = 1;
            barCheckItemDeleteMail.Id = 15;
            barCheckItemDeleteMail.Name = "barCheckItemDeleteMail";
            barCheckItemDeleteMail.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(barCheckItemDeleteMail_CheckedChanged);
            // 
            // barSubItemOptions
            // 
            resources.ApplyResources(barSubItemOptions, "barSubItemOptions");
            barSubItemOptions.Glyph = Properties.Resources.gear_preferences;
            barSubItemOptions.Id = 5;
            barSubItemOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barEditItemMaxSize), new DevExpress.XtraBars.LinkPersistInfo(barCheckItemIgnoreArchivedFlag, true) });
            barSubItemOptions.Name = "barSubItemOptions";
            // 
            // barEditItemMaxSize
            // 
            resources.ApplyResources(barEditItemMaxSize, "barEditItemMaxSize");
            barEditItemMaxSize.Edit = repositoryItemSpinEdit2;
            barEditItemMaxSize.EditValue = 0;
            barEditItemMaxSize.Id = 8;
            barEditItemMaxSize.Name = "barEditItemMaxSize";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEdit2.IsFloatValue = false;
            repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            repositoryItemSpinEdit2.MaxValue = new decimal(new int[] { 999, 0, 0, 0 });
            repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // barCheckItemIgnoreArchivedFlag
            // 
            resources.ApplyResources(barCheckItemIgnoreArchivedFlag, "barCheckItemIgnoreArchivedFlag");
            barCheckItemIgnoreArchivedFlag.Id = 9;
            barCheckItemIgnoreArchivedFlag.Name = "barCheckItemIgnoreArchivedFlag";
            // 
            // barButtonItemStart
            // 
            resources.ApplyResources(barButtonItemStart, "barButtonItemStart");
            barButtonItemStart.Glyph = Properties.Resources.run;
            barButtonItemStart.Id = 6;
            barButtonItemStart.Name = "barButtonItemStart";
            barButtonItemStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItemStart_ItemClick);
            // 
            // barButtonItemCancel
            // 
            resources.ApplyResources(barButtonItemCancel, "barButtonItemCancel");
            barButtonItemCancel.Glyph = Properties.Resources.stop;
            barButtonItemCancel.Id = 7;
            barButtonItemCancel.Name = "barButtonItemCancel";
            barButtonItemCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItemCancel_ItemClick);
            // 
            // bar3
            // 
            bar3.BarName = "Statusleiste";
            bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barStaticItemProgress), new DevExpress.XtraBars.LinkPersistInfo(barEditItemProgressBar), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barStaticItemErrorCount, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barStaticItemWarningCount, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barStaticItemOkCount, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph) });
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar3, "bar3");
            // 
            // barStaticItemProgress
            // 
            barStaticItemProgress.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(barStaticItemProgress, "barStaticItemProgress");
            barStaticItemProgress.Id = 0;
            barStaticItemProgress.Name = "barStaticItemProgress";
            barStaticItemProgress.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditItemProgressBar
            // 
            resources.ApplyResources(barEditItemProgressBar, "barEditItemProgressBar");
            barEditItemProgressBar.Edit = repositoryItemProgressBar1;
            barEditItemProgressBar.EditValue = 0D;
            barEditItemProgressBar.Id = 19;
            barEditItemProgressBar.Name = "barEditItemProgressBar";
            barEditItemProgressBar.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repositoryItemProgressBar1
            // 
            repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            // 
            // barStaticItemErrorCount
            // 
            resources.ApplyResources(barStaticItemErrorCount, "barStaticItemErrorCount");
            barStaticItemErrorCount.Glyph = Properties.Resources.error;
            barStaticItemErrorCount.Id = 16;
            barStaticItemErrorCount.Name = "barStaticItemErrorCount";
            barStaticItemErrorCount.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemWarningCount
            // 
            resources.ApplyResources(barStaticItemWarningCount, "barStaticItemWarningCount");
            barStaticItemWarningCount.Glyph = Properties.Resources.warning;
            barStaticItemWarningCount.Id = 17;
            barStaticItemWarningCount.Name = "barStaticItemWarningCount";
            barStaticItemWarningCount.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemOkCount
            // 
            resources.ApplyResources(barStaticItemOkCount, "barStaticItemOkCount");
            barStaticItemOkCount.Glyph = Properties.Resources.ok;
            barStaticItemOkCount.Id = 18;
            barStaticItemOkCount.Name = "barStaticItemOkCount";
            barStaticItemOkCount.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))) });
            repositoryItemComboBox1.Items.AddRange(new object[] { resources.GetString("repositoryItemComboBox1.Items"), resources.GetString("repositoryItemComboBox1.Items1"), resources.GetString("repositoryItemComboBox1.Items2") });
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEdit1.MaxValue = new decimal(new int[] { 999, 0, 0, 0 });
            repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gridControl
            // 
            resources.ApplyResources(gridControl, "gridControl");
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemImageComboBox1 });
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnImage, gridColumnSubject, gridColumnFolder, gridColumnSize, gridColumnResult });
            gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;
            gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            gridView.CustomUnboundColumnData += this.gridView_CustomUnboundColumnData;
            gridView.CustomColumnDisplayText += this.gridView_CustomColumnDisplayText;
            // 
            // gridColumnImage
            // 
            resources.ApplyResources(gridColumnImage, "gridColumnImage");
            gridColumnImage.ColumnEdit = repositoryItemImageComboBox1;
            gridColumnImage.FieldName = "State";
            gridColumnImage.Name = "gridColumnImage";
            gridColumnImage.OptionsColumn.AllowSize = false;
            gridColumnImage.OptionsColumn.FixedWidth = true;
            gridColumnImage.OptionsColumn.ShowCaption = false;
            gridColumnImage.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            // 
            // repositoryItemImageComboBox1
            // 
            resources.ApplyResources(repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons")))) });
            repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            repositoryItemImageComboBox1.SmallImages = stateImages;
            // 
            // stateImages
            // 
            stateImages.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("stateImages.ImageStream");
            stateImages.TransparentColor = Color.Transparent;
            stateImages.Images.SetKeyName(0, "clock_run.png");
            stateImages.Images.SetKeyName(1, "ok.png");
            stateImages.Images.SetKeyName(2, "warning.png");
            stateImages.Images.SetKeyName(3, "error.png");
            // 
            // gridColumnSubject
            // 
            resources.ApplyResources(gridColumnSubject, "gridColumnSubject");
            gridColumnSubject.FieldName = "Subject";
            gridColumnSubject.Name = "gridColumnSubject";
            // 
            // gridColumnFolder
            // 
            resources.ApplyResources(gridColumnFolder, "gridColumnFolder");
            gridColumnFolder.FieldName = "FolderPath";
            gridColumnFolder.Name = "gridColumnFolder";
            // 
            // gridColumnSize
            // 
            resources.ApplyResources(gridColumnSize, "gridColumnSize");
            gridColumnSize.FieldName = "Size";
            gridColumnSize.Name = "gridColumnSize";
            gridColumnSize.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnResult
            // 
            resources.ApplyResources(gridColumnResult, "gridColumnResult");
            gridColumnResult.FieldName = "ResultMsg";
            gridColumnResult.Name = "gridColumnResult";
            // 
            // barEditItemIgnoreArchivedFlag
            // 
            resources.ApplyResources(barEditItemIgnoreArchivedFlag, "barEditItemIgnoreArchivedFlag");
            barEditItemIgnoreArchivedFlag.Edit = repositoryItemCheckEdit1;
            barEditItemIgnoreArchivedFlag.Id = 4;
            barEditItemIgnoreArchivedFlag.Name = "barEditItemIgnoreArchivedFlag";
            barEditItemIgnoreArchivedFlag.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // barEditItem1
            // 
            resources.ApplyResources(barEditItem1, "barEditItem1");
            barEditItem1.Edit = repositoryItemSpinEdit1;
            barEditItem1.EditValue = 0;
            barEditItem1.Id = 2;
            barEditItem1.Name = "barEditItem1";
            barEditItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // timerDelay
            // 
            timerDelay.Tick += new System.EventHandler(timerDelay_Tick);
            // 
            // ArchivingForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(gridControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "ArchivingForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(ArchivingForm_FormClosing);
            Shown += new System.EventHandler(ArchivingForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemImageComboBox1)).EndInit();
            ResumeLayout(false);
        }

        private DevExpress.XtraBars.BarManager barManager;

        private DevExpress.XtraBars.Bar bar1;

        private DevExpress.XtraBars.Bar bar3;

        private DevExpress.XtraBars.BarDockControl barDockControlTop;

        private DevExpress.XtraBars.BarDockControl barDockControlBottom;

        private DevExpress.XtraBars.BarDockControl barDockControlLeft;

        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnImage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSubject;

        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFolder;

        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSize;

        private DevExpress.XtraGrid.Columns.GridColumn gridColumnResult;

        private DevExpress.XtraBars.BarStaticItem barStaticItemProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarSubItem barSubItemOptions;
        /// <summary>
        /// Maximum mail size in megabytes, from 0 to 999, read by ArchiveItems.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItemMaxSize;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        /// <summary>
        /// When checked, mails that already carry the archived flag are imported again.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barCheckItemIgnoreArchivedFlag;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStart;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancel;
        private DevExpress.XtraBars.BarEditItem barEditItemIgnoreArchivedFlag;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        /// <summary>
        /// One-shot trigger that loads the list after the form is shown.
        /// </summary>
        private System.Windows.Forms.Timer timerDelay;

        /// <summary>
        /// Icons in ArchiveState order: Pending, OK, Warning and Error at indexes 0 to 3.
        /// </summary>
        private System.Windows.Forms.ImageList stateImages;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;

        private DevExpress.XtraBars.BarSubItem barSubItemActionAfterArchiving;
        /// <summary>
        /// Default follow-up action, checked when the form is shown.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barCheckItemNone;
        private DevExpress.XtraBars.BarCheckItem barCheckItemMoveToFolder;
        private DevExpress.XtraBars.BarCheckItem barCheckItemDeleteMail;
        private DevExpress.XtraBars.BarStaticItem barStaticItemErrorCount;

        /// <summary>
        /// Hidden at first and shown by UpdateProgressBar once progress is above zero.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItemProgressBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraBars.BarStaticItem barStaticItemWarningCount;
        private DevExpress.XtraBars.BarStaticItem barStaticItemOkCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;

        #endregion Vom Windows Form-Designer generierter Code
    }
}
