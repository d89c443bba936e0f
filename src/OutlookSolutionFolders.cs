/*
 * Keeps one shared registry of the add-in's Outlook solution folders: a root folder built as an
 * Add-in Express solution folder, and MAPI subfolders under it keyed by folder type.
 * CreateSolutionRootFolder must run first, and the root's FolderObj must be filled, because
 * CreateSolutionSubFolder throws while the root MAPI folder is missing. Subfolders are found by
 * display name among the root's direct children, reused or added, then recorded in the dictionary
 * that the lookup and classification methods search.
 */
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Serilog;
using stdole;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelveNex
{
	public partial class OutlookSolutionFolders
	{
		private ILogger Log;

        private static OutlookSolutionFolders _instance;

		/// <summary>
		/// Holds only subfolders; the root is reached through SolutionRootFolder and never appears
		/// here, so searches over these values never match it.
		/// </summary>
		private readonly Dictionary<SelveNexFolderTypes, MAPIFolder> _solutionMapiSubFolders;

		public ADXOLSolutionFolder SolutionRootFolder { get; private set; }

		public ImageList FolderImageList { get; set; }

		public static OutlookSolutionFolders Instance
		{
			get
			{
				// Created on first access; every caller then shares this one instance and its
				// folder dictionary.
				if (_instance == null)
				{
					_instance = new OutlookSolutionFolders();
				}
				return _instance;
			}
		}

		private OutlookSolutionFolders()
		{
			Log = Serilog.Log.ForContext<OutlookSolutionFolders>();
			_solutionMapiSubFolders = new Dictionary<SelveNexFolderTypes, MAPIFolder>();
		}

		public bool IsActiveSolutionFolder(MAPIFolder mapiFolder)
		{
			if (OutlookUtils.IsSameFolder(SolutionRootFolder?.FolderObj, mapiFolder))
			{
				return true;
			}
			// Compares through OutlookUtils.IsSameFolder rather than by reference, across every
			// registered subfolder.
			return _solutionMapiSubFolders.Values.Any(x => OutlookUtils.IsSameFolder(mapiFolder, x));
		}

		public bool IsInactiveSolutionSubFolder(MAPIFolder mapiFolder)
		{
			if (IsActiveSolutionFolder(mapiFolder))
			{
				return false;
			}
			// True only for a direct child of the root that is neither the root nor a registered
			// subfolder, such as a folder still present after ResetSolutionSubFolders.
			MAPIFolder folder = GetSolutionMapiFolder(SelveNexFolderTypes.SolutionRoot);
			return IsMapiSubfolder(folder, mapiFolder);
		}

		public MAPIFolder GetSolutionMapiFolder(SelveNexFolderTypes folderType)
		{
			if (folderType == SelveNexFolderTypes.SolutionRoot)
			{
				return SolutionRootFolder?.FolderObj as MAPIFolder;
			}
			if (_solutionMapiSubFolders.ContainsKey(folderType))
			{
				return _solutionMapiSubFolders[folderType];
			}
			return null;
		}

		public SelveNexFolderTypes GetSolutionFolderType(MAPIFolder mapiFolder)
		{
			// The root is not in the dictionary, so passing the root folder yields Unknown.
			if (!_solutionMapiSubFolders.Values.Any(x => OutlookUtils.IsSameFolder(mapiFolder, x)))
			{
				return SelveNexFolderTypes.Unknown;
			}
			return _solutionMapiSubFolders.First(x => OutlookUtils.IsSameFolder(mapiFolder, x.Value)).Key;
		}

		public ADXOLSolutionFolder CreateSolutionRootFolder()
		{
			SolutionRootFolder = new ADXOLSolutionFolder
			{
				FolderName = GetSolutionFolderName(SelveNexFolderTypes.SolutionRoot),
				FolderType = ADXOLSolutionFolderType.ADXOLFolderPersonalCalendar,
				ImageList = FolderImageList,
				Image = 0
			};
			return SolutionRootFolder;
		}

		public void ResetSolutionSubFolders()
		{
			_solutionMapiSubFolders.Clear();
		}

		public MAPIFolder CreateSolutionSubFolder(SelveNexFolderTypes folderType)
		{
			Log.Debug($"CreateSolutionSubFolder {folderType} ...");
			MAPIFolder folder = GetSolutionMapiFolder(SelveNexFolderTypes.SolutionRoot);
			if (folder == null)
			{
				throw new Exception("Solution root MAPI folder not found.");
			}
			string name = GetSolutionFolderName(folderType);
			MAPIFolder subFolder = GetMapiSubfolder(folder, name);
			if (subFolder == null)
			{
				subFolder = folder.Folders.Add(name, Type.Missing);
			}
			// Dictionary.Add throws if this type is already registered, so a type must be deleted
			// or reset before it is created again.
			_solutionMapiSubFolders.Add(folderType, subFolder);
			// A failure to set the icon is only logged; the folder stays registered and is still
			// returned.
			try
			{
				StdPicture image = GetSolutionFolderImage(folderType);
				subFolder.SetCustomIcon(image);
			}
			catch (Exception e)
			{
                Log.Error("Failed to set the solution folder icon: " + e.Message);
			}
			return subFolder;
		}

		public void DeleteSolutionSubFolder(SelveNexFolderTypes folderType)
		{
			Log.Debug($"DeleteSolutionSubFolder {folderType} ...");
			MAPIFolder rootFolder = GetSolutionMapiFolder(SelveNexFolderTypes.SolutionRoot);
			if (rootFolder == null)
			{
				return;
			}
			string folderName = GetSolutionFolderName(folderType);
			MAPIFolder folder = GetMapiSubfolder(rootFolder, folderName);
			// The folder is found by name under the root rather than taken from the dictionary, so
			// it is deleted even when it was never registered.
			if (folder != null)
			{				
				try
				{
					folder.Delete();
				}
				catch (Exception e)
				{
                    Log.Error("DeleteSolutionSubFolder: " + e.Message);
				}
			}
			// Runs whether or not Delete succeeded, so the registration is always dropped.
			if (_solutionMapiSubFolders.ContainsKey(folderType))
			{
				_solutionMapiSubFolders.Remove(folderType);
			}
		}

		public string GetSolutionFolderName(SelveNexFolderTypes folderType)
		{
			switch (folderType)
			{
				case SelveNexFolderTypes.SolutionRoot:
					return "SOLTERIX";
				case SelveNexFolderTypes.OutQueue:
					return "Outgoing queue";
				case SelveNexFolderTypes.Spamfinder:
					return "Spamfinder";
				case SelveNexFolderTypes.MailDepot:
					return "MailDepot";
                case SelveNexFolderTypes.MailSealer:
                    return "MailSealer";
                case SelveNexFolderTypes.Settings:
					return "Settings";	
				// Types without a case get no folder name.
				default:
					return null;
			}
		}

		private bool IsMapiSubfolder(MAPIFolder folder, MAPIFolder subFolder)
		{
			if (folder == null || subFolder == null)
			{
				return false;
			}
			// Outlook collections are 1-based, and only direct children are checked, not deeper
			// descendants.
			for (int i = 1; i <= folder.Folders.Count; i++)
			{
				if (OutlookUtils.IsSameFolder(folder.Folders[i], subFolder))
				{
					return true;
				}
			}
			return false;
		}

		private MAPIFolder GetMapiSubfolder(MAPIFolder folder, string subfolderName)
		{
			for (int i = 1; i <= folder.Folders.Count; i++)
			{
				MAPIFolder f = folder.Folders[i];
				// Exact, case-sensitive comparison; the first child with that name is returned.
				if (f.Name == subfolderName)
				{
					return f;
				}
			}
			return null;
		}

		private StdPicture GetSolutionFolderImage(SelveNexFolderTypes folderType)
		{
			int index = GetSolutionFolderImageIndex(folderType);
			// FolderImageList must be set and must hold an image at the index, e.g. at least six
			// images so Settings can use index 5.
			return PictureDispConverter.ToIPictureDisp(FolderImageList.Images[index]) as StdPicture;
		}

		private int GetSolutionFolderImageIndex(SelveNexFolderTypes folderType)
		{
			switch (folderType)
			{
				case SelveNexFolderTypes.SolutionRoot:
					return 0;
				case SelveNexFolderTypes.OutQueue:
					return 1;
				case SelveNexFolderTypes.Spamfinder:
					return 2;
				case SelveNexFolderTypes.MailDepot:
					return 3;
                case SelveNexFolderTypes.MailSealer:
                    return 4;
                case SelveNexFolderTypes.Settings:
					return 5;
				// Unmatched types fall back to index 0, the same image CreateSolutionRootFolder
				// gives the root.
				default:
					return 0;
			}
		}
	}
}
