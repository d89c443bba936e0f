/*
 * Keeps one OutlookItemsEventsHandler per Outlook folder in a static list shared by every manager
 * instance, and connects each handler to its folder's item and folder events. Adding looks for an
 * existing handler with OutlookUtils.IsSameFolder first, so each folder is connected at most once;
 * removing disconnects and disposes the handler. The ProtectSolutionFolders flag is pushed to
 * every registered handler when set and copied into each new one. With protection on, handlers
 * warn when items are added and cancel moves of the folder, while the other events are only
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace SelveNex
{
    /// <summary>
    /// Manage all event handlers on this plugin level.
    /// </summary>
    public class OutlookEventsHandersManger
    {
        ADXAddinModule _addinModule = null;

        /// <summary>
        /// Static, so every manager instance sees, adds to and removes from the same handlers, and
        /// RemoveAll on any instance clears them for all.
        /// </summary>
        private static List<OutlookItemsEventsHandler> _itemsEventsHandlers = new List<OutlookItemsEventsHandler>();

        private bool _protectSolutionFolders = false;
        public bool ProtectSolutionFolders 
        {
            get { return _protectSolutionFolders; }
            set 
            { 
                _protectSolutionFolders = value;
                // Pushes the new value into handlers that are already connected so they change
                // behaviour at once; handlers created later copy it in
                // AddOutlookItemsEventsHandler.
                _itemsEventsHandlers.ForEach(x => x.ProtectSolutionFolders = value);
            }
        }

        public OutlookEventsHandersManger(ADXAddinModule addinModule)
        {
            _addinModule = addinModule;
        }

        public OutlookItemsEventsHandler GetOutlookItemsEventsHandler(MAPIFolder folder)
        {
            // Linear search comparing the given folder with each handler's FolderObj through
            // OutlookUtils.IsSameFolder; returns null when no handler matches or the list is
            // empty.
            return _itemsEventsHandlers.FirstOrDefault(x => OutlookUtils.IsSameFolder(folder, x.FolderObj));
        }

        public void AddOutlookItemsEventsHandler(MAPIFolder folder) 
        {
            if (folder == null)
                throw new ArgumentException("The given folder must not be null.");

            OutlookItemsEventsHandler handler = GetOutlookItemsEventsHandler(folder);
            if (handler != null)
                return;     // Already existing handler found

            handler = new OutlookItemsEventsHandler(_addinModule);
            // The flag is copied before ConnectTo, so the handler already holds the current
            // setting when it starts receiving events.
            handler.ProtectSolutionFolders = ProtectSolutionFolders;
            handler.ConnectTo(folder, false);

            _itemsEventsHandlers.Add(handler);
        }

        public void RemoveOutlookItemsEventsHandler(MAPIFolder folder) 
        {
            if (folder == null)
                throw new ArgumentException("The given folder must not be null.");

            OutlookItemsEventsHandler handler = GetOutlookItemsEventsHandler(folder);
            if (handler == null)
                return;     // No sutable handler found

            // Taken out of the list first, so a lookup can no longer return the handler once it is
            // disconnected and disposed.
            _itemsEventsHandlers.Remove(handler);
            handler.RemoveConnection();
            handler.Dispose();
        }

        internal void RemoveAll()
        {
            foreach (var handler in _itemsEventsHandlers)
            {
                handler.RemoveConnection();
                handler.Dispose();
            }

            // Cleared only after the loop, because removing entries inside the foreach would break
            // the enumeration.
            _itemsEventsHandlers.Clear();
        }
    }
 
    public class OutlookItemsEventsHandler : ADXOutlookItemsEvents
    {
        public bool ProtectSolutionFolders { get; set; }

        Serilog.ILogger Log = Serilog.Log.ForContext<AddinModule>();

        public OutlookItemsEventsHandler(ADXAddinModule module) : base(module) { }

        public override void ItemAdd(object item, object sourceFolder)
        {
            MAPIFolder source = sourceFolder as MAPIFolder;
            // FolderObj is the folder this handler is connected to; the as casts give null for
            // anything that is not a MAPIFolder, and the ?. keeps the log line from throwing in
            // that case.
            MAPIFolder target = FolderObj as MAPIFolder;

            Log.Debug($"OutlookItemsEventsHandler->ItemAdd Source: '{source?.Name}' Target: '{target?.Name}' ...");
            // Only a warning is shown: the added item stays in the folder, as this event has no
            // way to cancel.
            if (ProtectSolutionFolders)
            {
                Forms.MessageBoxForm.ShowWarning("This folder is part of the SOLTERIX Addin. Do not add any items to this folder, please.", AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow());
            }
        }

        public override void ItemChange(object item, object sourceFolder)
        {
            MAPIFolder source = sourceFolder as MAPIFolder;
            MAPIFolder target = FolderObj as MAPIFolder;

            Log.Debug($"OutlookItemsEventsHandler->ItemChange Source: '{source?.Name}' Target: '{target?.Name}' ...");
        }

        public override void ItemRemove(object sourceFolder)
        {
            MAPIFolder source = sourceFolder as MAPIFolder;
            MAPIFolder target = FolderObj as MAPIFolder;

            Log.Debug($"OutlookItemsEventsHandler->ItemRemove Source: '{source?.Name}' Target: '{target?.Name}' ...");
        }

        public override void BeforeFolderMove(object moveTo, object sourceFolder, ADXCancelEventArgs e)
        {
            MAPIFolder source = sourceFolder as MAPIFolder;
            MAPIFolder target = FolderObj as MAPIFolder;

            Log.Debug($"OutlookItemsEventsHandler->BeforeFolderMove Source: '{source?.Name}' Target: '{target?.Name}' ...");

            if (ProtectSolutionFolders)
            {
                // Cancelling here stops the protected folder from being moved; the message box
                // only explains why.
                e.Cancel = true;
                Forms.MessageBoxForm.ShowInformation("This folder cannot be removed while the SOLTERIX Addin is active.", AddinModule.CurrentInstance.GetActiveOutlookExplorerWindow());
            }
        }
        public override void BeforeItemMove(object item, object moveTo, object sourceFolder, ADXCancelEventArgs e)
        {
            MAPIFolder source = sourceFolder as MAPIFolder;
            MAPIFolder target = FolderObj as MAPIFolder;

            // Item moves are logged only and go ahead even when protection is on.
            Log.Debug($"OutlookItemsEventsHandler->BeforeItemMove Source: '{source?.Name}' Target: '{target?.Name}' ...");
        }
    }
}
