/*
 * Lets the user pick an Outlook folder from a tree and exposes its entry id and store id. On load
 * the session's top-level folders are added, each with an untagged "Loading" child so it shows as
 * expandable. Expanding a node whose only child is that placeholder queues a load. On the UI
 * thread, that load reopens the folder from its ids, adds its subfolders the same way and removes
 * the placeholder. Selecting a node stores the ids from its Tag, and a double-click acts as OK.
 */
using Microsoft.Office.Interop.Outlook;
using SolterixGuiViews;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


#nullable enable
namespace SelveNex {

    public class SelectMapiFolderForm : Form {
        private _Application outlookApp;
        /// <summary>
        /// Null until a folder node is selected. These fields keep the last selection even when the
        /// dialog is cancelled.
        /// </summary>
        private string? folderEntryID;
        private string? storeID;

        private System.ComponentModel.IContainer? components;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private TreeView treeView;
        private ImageList imageList;

        public string? FolderEntryID { get { return folderEntryID; } }
        public string? StoreID { get { return storeID; } }

        public SelectMapiFolderForm(_Application outlookApp) {
            InitializeComponent();
            this.outlookApp = outlookApp;
        }

        private void SelectMapiFolderForm_Load(object sender, EventArgs e) {
            InitializeFolderTree();
        }

        private void cancelBtn_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeFolderTree() {
            NameSpace session = outlookApp.Session;
            Folders folders = session.Folders;
            try {
                AddSubFoldersToTreeNode(folders, null);
            } finally {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(session);
            }
        }

        /// <summary>
        /// Outlook folder collections are 1-based, hence the loop from 1 to Count. Each node's Tag
        /// holds the folder's ids and name, so the folder object can be released right after. A
        /// null parent adds to the tree's root.
        /// </summary>
        private void AddSubFoldersToTreeNode(Folders folders, TreeNode? parentNode) {
            MAPIFolder? folder = null;

            if (folders != null) {
                for (int i = 1; i <= folders.Count; i++) {
                    folder = folders[i];
                    try {
                        TreeNode node = new TreeNode(folder.Name);
                        node.Tag = new SelectFolderTreeNodeData(folder.EntryID, folder.StoreID, folder.Name);
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = node.ImageIndex;

                        // The placeholder has no Tag, which is how the expand, load and select
                        // handlers tell it from a real folder node.
                        TreeNode dummyNode = new TreeNode(I18n.GetText("Loading"));
                        node.Nodes.Add(dummyNode);

                        if (parentNode == null) {
                            treeView.Nodes.Add(node);
                        } else {
                            parentNode.Nodes.Add(node);
                        }
                    } finally {
                        if (folder != null) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(folder);
                        }
                    }
                }
            }
        }

        private void treeView_AfterExpand(object? sender, TreeViewEventArgs e) {
            // Only a tagged node whose sole child is the untagged placeholder still needs its
            // subfolders loaded. The load is posted back to the UI thread with BeginInvoke, so it
            // runs after this expand event has finished.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null && e.Node.Tag != null) {
                System.Threading.ThreadPool.QueueUserWorkItem(state => {
                    treeView.BeginInvoke(new System.Action(() => {
                        PopulateChildNodes(e);
                    }));
                });
            }
        }

        private void PopulateChildNodes(TreeViewEventArgs e) {
            // A node expanded again before its first load ran has two loads queued; the later one
            // finds the placeholder gone and leaves the node as it is.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null) {
                return;
            }
            // The Tag is non-null here because the check above confirmed a single placeholder
            // child, and placeholders only hang under tagged folder nodes.
            SelectFolderTreeNodeData nodeData = (SelectFolderTreeNodeData)e.Node.Tag!;

            NameSpace? nameSpace = outlookApp.GetNamespace("MAPI");
            // The folder is reopened from the stored ids, since the object used to build the node
            // was released.
            MAPIFolder? folder = nameSpace.GetFolderFromID(nodeData.EntryID, nodeData.StoreID);
            Folders? folders = null;

            // EndUpdate runs in the finally block so drawing resumes even if reading the
            // subfolders throws; in that case the placeholder is not removed.
            treeView.BeginUpdate();
            try {
                TreeNode dummyNode = e.Node.Nodes[0];
                folders = folder.Folders;
                AddSubFoldersToTreeNode(folders, e.Node);
                dummyNode.Remove();
            } finally {
                treeView.EndUpdate();

                if (folders != null) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);
                }
                if (folder != null) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(folder);
                }
                if (nameSpace != null) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(nameSpace);
                }
            }
        }

        private void treeView_AfterSelect(object? sender, TreeViewEventArgs e) {
            // The placeholder shown until a node's subfolders load has no Tag and is no folder.
            SelectFolderTreeNodeData? nodeData = e.Node.Tag as SelectFolderTreeNodeData;
            folderEntryID = nodeData?.EntryID;
            storeID = nodeData?.StoreID;
        }

        private void treeView_DoubleClick(object? sender, EventArgs e) {
            // Double-click confirms whatever node is selected, including the case where no folder
            // was ever chosen and the ids are null.
            btnOK.PerformClick();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Load, AfterExpand, AfterSelect and DoubleClick handlers. Image index 0, set on
        /// every node, is the folder icon from the resource image stream.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectMapiFolderForm));
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            treeView = new TreeView();
            imageList = new ImageList();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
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

            // treeView
            resources.ApplyResources(treeView, "treeView");
            treeView.ImageList = imageList;
            treeView.Name = "treeView";
            treeView.AfterExpand += new TreeViewEventHandler(treeView_AfterExpand);
            treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            treeView.DoubleClick += new EventHandler(treeView_DoubleClick);

            // imageList
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "folder.png");

            // SelectMapiFolderForm
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelBtn;
            Controls.Add(treeView);
            Controls.Add(panelControl1);
            Name = "SelectMapiFolderForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(SelectMapiFolderForm_Load);

            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ResumeLayout(false);
        }

    }

}
