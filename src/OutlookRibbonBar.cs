/*
 * Wraps an Add-in Express ribbon tab. On construction it walks the tab's control tree and records
 * each button and menu, with its Tag as command ID and a group ID derived from that Tag. Enabling
 * and showing commands walks the live tree again and matches controls by Tag against a
 * CommandBarItemId; groups are shown or hidden by their own Tag. A saved query store passed to
 * UpdateSavedQueries feeds the saved queries menu. Its OnCreate handler fills a menu from the
 * matching store node, adding a submenu for each folder child and a button for each query child. A
 * button click hands its node to CommandBarController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddinExpress.MSO;
using SolterixGuiViews;

namespace SelveNex
{
    public class OutlookRibbonBarController : ICommandBar
    {
        private Serilog.ILogger Log = Serilog.Log.ForContext<AddinModule>();

        private ADXRibbonTab _ribbonTab;

        /// <summary>
        /// Records the visible and enabled state each button and menu had at construction; the Set
        /// methods below change the controls directly and leave these entries as recorded.
        /// </summary>
        private List<OutlookRibbonBarItem> commandBarItems = new List<OutlookRibbonBarItem>();

        /// <summary>
        /// Null until UpdateSavedQueries is called; until then the saved queries menu handler adds
        /// nothing.
        /// </summary>
        private SavedQueryStore _savedQueryStore;

        public OutlookRibbonBarController(ADXRibbonTab ribbonTab) 
        {
            _ribbonTab = ribbonTab;

            InitRibbonTabControls();
        }

        /// <summary>
        /// The group id is derived from the command id.
        /// </summary>
        private int GetGroupIdByContolId(int controlId) 
        {
            // Strips the 10000 base and divides by 100, e.g. Tag 10305 gives 305 / 100 = 3.05,
            // floored to group 3. Floor rounds down, so an untagged control (Tag 0) gives -100 and
            // Tag 9950 gives -1 rather than 0.
            return Convert.ToInt32(Math.Floor((double)(controlId - 10000) / 100));
        }

        private void InitRibbonTabControls()
        {
            Log.Debug("InitRibbonTabControls ...");

            foreach (ADXRibbonCustomControl tabControl in _ribbonTab.Controls)
            {
                AddRibbonTabControl(tabControl);
            }
        }

        private void AddRibbonTabControl(ADXRibbonCustomControl control)
        {
            int tag = control.Tag;
            int groupId = GetGroupIdByContolId(tag);

            // Buttons are recorded; groups are not recorded themselves, only their children; menus
            // are recorded and also searched for nested controls. Any other control type is
            // skipped.
            if (control is ADXRibbonButton)
            {
                var ribbonButton = (ADXRibbonButton)control;
                OutlookRibbonBarItem item = new OutlookRibbonBarItem(ribbonButton, tag, groupId, ribbonButton.Visible, ribbonButton.Enabled);
                commandBarItems.Add(item);
            }
            else if (control is ADXRibbonGroup)
            {
                foreach (ADXRibbonCustomControl group in ((ADXRibbonGroup)control).Controls)
                {
                    AddRibbonTabControl(group);
                }
            }
            else if (control is ADXRibbonMenu)
            {
                var ribbonMenu = (ADXRibbonMenu)control;
                OutlookRibbonBarItem item = new OutlookRibbonBarItem(ribbonMenu, tag, groupId, ribbonMenu.Visible, ribbonMenu.Enabled);
                commandBarItems.Add(item);

                foreach (ADXRibbonCustomControl menuControl in ribbonMenu.Controls)
                {
                    AddRibbonTabControl(menuControl);
                }
            }
        }

        /// <summary>
        /// Walks through groups and menus and sets Enabled on every button or menu whose Tag equals
        /// commandId; other control types are ignored. The return only ends the call for that one
        /// button, and callers visit every top level control, so every control carrying that Tag is
        /// updated.
        /// </summary>
        private void SetRibbonControlEnabled(ADXRibbonCustomControl control, CommandBarItemId commandId, bool enabled)
        {
            if (control is ADXRibbonButton)
            {
                var ribbonButton = (ADXRibbonButton)control;
                if (ribbonButton.Tag == (int)commandId)
                {
                    ribbonButton.Enabled = enabled;
                    return;
                }
            }
            else if (control is ADXRibbonGroup)
            {
                foreach (ADXRibbonCustomControl group in ((ADXRibbonGroup)control).Controls)
                {
                    SetRibbonControlEnabled(group, commandId, enabled);
                }
            }
            else if (control is ADXRibbonMenu)
            {
                var ribbonMenu = (ADXRibbonMenu)control;
                // A matching menu is updated and its children are still searched, so nested
                // controls with the same Tag change as well.
                if (ribbonMenu.Tag == (int)commandId)
                {
                    ribbonMenu.Enabled = enabled;
                }

                foreach (ADXRibbonCustomControl menuControl in ribbonMenu.Controls)
                {
                    SetRibbonControlEnabled(menuControl, commandId, enabled);
                }
            }
        }

        /// <summary>
        /// Same walk as SetRibbonControlEnabled, but it sets Visible.
        /// </summary>
        private void SetRibbonControlVisible(ADXRibbonCustomControl control, CommandBarItemId commandId, bool visible)
        {
            if (control is ADXRibbonButton)
            {
                var ribbonButton = (ADXRibbonButton)control;
                if (ribbonButton.Tag == (int)commandId)
                {
                    ribbonButton.Visible = visible;
                    return;
                }
            }
            else if (control is ADXRibbonGroup)
            {
                foreach (ADXRibbonCustomControl group in ((ADXRibbonGroup)control).Controls)
                {
                    SetRibbonControlVisible(group, commandId, visible);
                }
            }
            else if (control is ADXRibbonMenu)
            {
                var ribbonMenu = (ADXRibbonMenu)control;
                if (ribbonMenu.Tag == (int)commandId)
                {
                    ribbonMenu.Visible = visible;
                }

                foreach (ADXRibbonCustomControl menuControl in ribbonMenu.Controls)
                {
                    SetRibbonControlVisible(menuControl, commandId, visible);
                }
            }
        }

        public void RibbonPageSetVisible(bool visible)
        {
            if (_ribbonTab != null)
            {
                _ribbonTab.Visible = visible;
            }
        }

        public void HideAllRibbonGroups()
        {
            if (_ribbonTab != null)
            {
                foreach (ADXRibbonCustomControl ctrl in _ribbonTab.Controls)
                {
                    if (ctrl is ADXRibbonGroup)
                    {
                        // Groups with Tag 0, and also any with a negative Tag, stay visible.
                        if((ctrl as ADXRibbonGroup).Tag > 0)    // Do not hide default groups with no tag value set.
                            (ctrl as ADXRibbonGroup).Visible = false;
                    }
                }
            }
        }


        /// <summary>
        /// Searches only the tab's top level groups and compares groupId directly with each group's
        /// Tag; only the first match is changed. An unknown groupId or a null tab changes nothing.
        /// </summary>
        public void RibbonGroupSetVisible(int groupId, bool visible)
        {
            if (_ribbonTab != null)
            {
                foreach (ADXRibbonCustomControl control in _ribbonTab.Controls)
                {
                    if (control is ADXRibbonGroup)
                    {
                        var ribbonGroup = (ADXRibbonGroup)control;

                        if (ribbonGroup.Tag == groupId)
                        {
                            ribbonGroup.Visible = visible;
                            return;
                        }
                    }
                }
            }
        }

        public void SetBarItemEnabled(CommandBarItemId commandId, bool enabled)
        {
            // With no tab the call does nothing; otherwise every top level control is searched.
            if (_ribbonTab != null)
            {
                foreach (ADXRibbonCustomControl tabControl in _ribbonTab.Controls)
                {
                    SetRibbonControlEnabled(tabControl, commandId, enabled);
                }
            }
        }

        public void SetBarItemVisible(CommandBarItemId commandId, bool visible)
        {
            if (_ribbonTab != null)
            {
                foreach (ADXRibbonCustomControl tabControl in _ribbonTab.Controls)
                {
                    SetRibbonControlVisible(tabControl, commandId, visible);
                }
            }
        }

        public void UpdateSavedQueries(SavedQueryStore savedQueryStore)
        {
            // Menus read the store when their OnCreate fires, so a new store takes effect the next
            // time a menu is built.
            _savedQueryStore = savedQueryStore;
        }

        /// <summary>
        /// Handles the root saved queries menu and every folder submenu created in
        /// BuildSavedQueriesMenuControls, as both attach this handler.
        /// </summary>
        private void adxRibbonMenuSavedQueries_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            ADXRibbonMenu menu = (ADXRibbonMenu)sender;
            if (_savedQueryStore != null)
            {
                SavedQueryNode node = null;
                // The root menu is recognised by its fixed Id and maps to the store's root node.
                // Submenus carry their node ID as control Id, so GetNodeByID resolves them.
                if (menu.Id.Equals("alvarioRibbonMenu_SavedQueries"))
                {
                    node = _savedQueryStore.RootNode;
                }
                else
                {
                    node = _savedQueryStore.GetNodeByID(menu.Id);
                }

                if (node != null)
                {
                    // The existing entries are cleared and then rebuilt from the node's current
                    // children. If no node matches, the menu is left as it is.
                    e.Clear();
                    foreach (ADXRibbonCustomControl control in this.BuildSavedQueriesMenuControls(menu, node))
                    {
                        e.AddControl(control);
                    }
                }
            }
        }

        private void ribbonButtonSavedQuery_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The button's Id is the node ID given to it in BuildSavedQueriesMenuControls. Unknown
            // IDs and nodes that are not queries are ignored.
            var node = _savedQueryStore.GetNodeByID(control.Id);
            if (node != null && node.IsQuery)
            {
                CommandBarController.Instance.OnExecuteSavedQuery(node);
            }
        }

        private ADXRibbonCustomControl[] BuildSavedQueriesMenuControls(ADXRibbonMenu menu, SavedQueryNode node)
        {
            List<ADXRibbonCustomControl> ribbonControls = new List<ADXRibbonCustomControl>();
            foreach (SavedQueryNode childNode in node.ChildNodes)
            {
                // The folder and query checks are independent, so a node that is neither adds no
                // control.
                if (childNode.IsFolder)
                {
                    ADXRibbonMenu menuControl = new ADXRibbonMenu();
                    menuControl.Id = childNode.ID;
                    menuControl.Caption = childNode.Folder.Name;
                    // Dynamic, with the same OnCreate handler, so each folder's children are built
                    // only when that submenu is created, at any depth.
                    menuControl.Dynamic = true;
                    menuControl.ImageList = menu.ImageList;
                    menuControl.Image = 1;
                    menuControl.OnCreate += new ADXRibbonCreateMenu_EventHandler(adxRibbonMenuSavedQueries_OnCreate);
                    ribbonControls.Add(menuControl);
                }

                if (childNode.IsQuery)
                {
                    ADXRibbonButton buttonControl = new ADXRibbonButton();
                    buttonControl.Id = childNode.ID;
                    buttonControl.Caption = childNode.Query.Name;
                    // Submenus and buttons share the parent menu's ImageList, so their Image
                    // indexes point into that same list.
                    buttonControl.ImageList = menu.ImageList;
                    buttonControl.Image = 2;
                    buttonControl.OnClick += new ADXRibbonOnAction_EventHandler(ribbonButtonSavedQuery_OnClick);
                    ribbonControls.Add(buttonControl);
                }
            }

            return ribbonControls.ToArray();
        }
    }

    /// <summary>
    /// Plain record of one ribbon button or menu. Control is typed as Component so that it can hold
    /// either kind, and the values are copied in once at construction.
    /// </summary>
    class OutlookRibbonBarItem
    {
        /// <summary>
        /// The command id
        /// </summary>
        public int ItemID;
        /// <summary>
        /// The id of the ribbon group the item is part of.
        /// </summary>
        public int RibbonGroup;
        public bool Visible;
        public bool Enabled;

        public System.ComponentModel.Component Control;

        public OutlookRibbonBarItem(System.ComponentModel.Component control, int itemID, int ribbonGroup, bool visible, bool enabled)
        {
            this.Control = control;
            this.ItemID = itemID;
            this.RibbonGroup = ribbonGroup;
            this.Visible = visible;
            this.Enabled = enabled;
        }
    }
}
