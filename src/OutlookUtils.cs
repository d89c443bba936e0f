/*
 * Static helpers that keep a yes/no user property named "RdxArchived" on Outlook mail items, and
 * compare folders by their EntryID. HasArchivedFlag reads the property, SetArchivedFlag adds it as
 * true, and RemoveArchivedFlag deletes it. All three share the same property name and type, so a
 * flag set by one is found by the others. The two writing methods save the mail item so the change
 * persists. A null mail means false or no action.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Runtime.InteropServices;

namespace SelveNex
{
    public class OutlookUtils
    {
        /// <summary>
        /// Determines whether this mail item has already been archived ...
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        public static bool HasArchivedFlag(MailItem mail)
        {
            // Defaults to false, so a null mail or an absent property both read as not archived.
            bool ret = false;

            if (mail != null)
            {
                UserProperty archivedFlag = mail.UserProperties.Find("RdxArchived", OlUserPropertyType.olYesNo);
                if (archivedFlag != null)
                {
                    // The property was looked up as olYesNo, so its Value is cast straight to
                    // bool; the COM wrapper is released after reading.
                    ret = (bool)archivedFlag.Value;
                    Marshal.ReleaseComObject(archivedFlag);
                }
            }

            return ret;
        }

        /// <summary>
        /// Marks this mail item as already archived ...
        /// </summary>
        /// <param name="mail"></param>
        public static void SetArchivedFlag(MailItem mail)
        {
            if (mail != null)
            {
                // Type.Missing leaves the optional folder-field and display-format arguments at
                // their defaults.
                UserProperty archivedFlag = mail.UserProperties.Add("RdxArchived", OlUserPropertyType.olYesNo, Type.Missing, Type.Missing);
                if (archivedFlag != null)
                {
                    // Set property ...
                    archivedFlag.Value = true;
                    // Saving writes the new property to the stored item; otherwise it stays only
                    // in memory.
                    mail.Save();
                    // Release handle ...
                    Marshal.ReleaseComObject(archivedFlag);
                }
            }
        }

        /// <summary>
        /// Removes this mail items archived marker ...
        /// </summary>
        /// <param name="mail"></param>
        public static void RemoveArchivedFlag(MailItem mail)
        {
            if (mail != null)
            {
                UserProperty archivedFlag = mail.UserProperties.Find("RdxArchived", OlUserPropertyType.olYesNo);
                if (archivedFlag != null)
                {
                    // Remove property
                    archivedFlag.Delete();
                    // Saving persists the deletion to the stored item.
                    mail.Save();
                    // Release handle ...
                    Marshal.ReleaseComObject(archivedFlag);
                }
            }
        }

        public static bool IsSameFolder(object folder, object compareFolder)
        {
            MAPIFolder firstFolder = folder as MAPIFolder;
            MAPIFolder secondFolder = compareFolder as MAPIFolder;

            // The as-casts give null for null or non-folder arguments, so any such input compares
            // as not the same folder.
            if (firstFolder == null || secondFolder == null)
            {
                return false;
            }

            // Comparing EntryID strings matches two separate COM wrappers of one folder, which
            // reference equality would not.
            return firstFolder.EntryID == secondFolder.EntryID;
        }
    }
}
