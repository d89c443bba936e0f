/*
 * Connects Outlook to a separate desktop application through ribbon buttons and context menus.
 * When the add-in initializes, it registers global exception logging, sets the allowed TLS
 * protocols, starts the App container and resolves the synchronization service and desktop client.
 * It then localizes the ribbon controls and hooks the client's connection events so the split
 * button caption and open dialogs follow the connection state. Each command handler first calls
 * PrepareSolterixDesktopConnection, which may ask the user to start the desktop app, before it
 * blacklists senders, archives mails or shows the desktop window. When an explorer is activated, a
 * window listener is attached, and its position changes are debounced into repositioning or hiding
 * the desktop main window, using bounds from CalculateActiveExplorerWindowPosition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using AddinExpress.MSO;
using AddinExpress.ToolbarControls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Solterix.Outlook;
using SelveNex.Forms;
using SelveNex.SolterixDesktop;
using SelveNex.Services;
using SelveNex.Services.MailArchiving;
using SelveNex.Utils;
using Serilog;
using Application = System.Windows.Forms.Application;
using Exception = System.Exception;

namespace SelveNex
{
  /// <summary>
  /// The Guid and ProgId give the module the COM identity that AddinRegister and AddinUnregister
  /// pass to Add-in Express.
  /// </summary>
  [Guid( "CB6638F5-0438-43D1-800C-DD429A3EC350" )]
  [ProgId( "SelveNex.AddinModule" )]
  public class AddinModule : ADXAddinModule
  {
    private readonly Serilog.ILogger _log = App.GetLogger<AddinModule>();
    /// <summary>
    /// Assigned in AddinInitialize; the connection event handlers send their ribbon and dialog
    /// updates through its Invoke.
    /// </summary>
    private ISynchronizationService _synchronizationService;
    /// <summary>
    /// Assigned in AddinInitialize and read without null checks by the command handlers and Enabled
    /// callbacks, so it must be set before any of them runs.
    /// </summary>
    private ISolterixDesktopClient _solterixDesktopClient;
    /// <summary>
    /// Listens to one native window at a time, the one that was foreground at the last explorer
    /// activation; it is replaced when another window is activated.
    /// </summary>
    private NativeWindowListener _nativeWindowListener;
    /// <summary>
    /// One dispatcher is shared by all position-change events, so a burst of moves or resizes
    /// collapses into a single repositioning.
    /// </summary>
    private DebounceDispatcher positionChangedThrottle = new DebounceDispatcher();

    private AddinExpress.MSO.ADXRibbonContextMenu adxRibbonContextMenu;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddSenderToBlacklist;
    private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuSolterix;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonArchiveMessage;
    private AddinExpress.MSO.ADXRibbonContextMenu adxRibbonFolderContextMenu;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonArchiveFolder;
    private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSolterixSplitButton;
    private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenu1;
    private System.Windows.Forms.ImageList folderImageList_16;
    private AddinExpress.MSO.ADXRibbonTab adxRibbonTabBuildIn;
    private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupSolterix;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSettings;
    private AddinExpress.MSO.ADXOutlookAppEvents adxOutlookEvents;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Evaluates to null when the host application is not an Outlook _Application.
    /// </summary>
    private Microsoft.Office.Interop.Outlook._Application _outlookApp => base.HostApplication as Microsoft.Office.Interop.Outlook._Application;

    /// <summary>
    /// Hides the base property; it is null when the current module is not an AddinModule.
    /// </summary>
    public static new AddinModule CurrentInstance => ADXAddinModule.CurrentInstance as AddinModule;

    public AddinModule()
    {
      // Any failure in InitializeComponent is logged and swallowed, so the module is still created
      // but may lack some controls or event wiring.
      _log.Information( "Create AddinModule ..." );
      try
      {
        // Visual styles are enabled before the designer components and any forms are created.
        Application.EnableVisualStyles();

        InitializeComponent();
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while create AddinModule: {Message}", ex.Message );
      }
    }

    // required method for Designer support - do not modify the contents of this method with the code editor
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AddinModule ) );
      this.adxRibbonTabBuildIn = new AddinExpress.MSO.ADXRibbonTab( this.components );
      this.adxRibbonGroupSolterix = new AddinExpress.MSO.ADXRibbonGroup( this.components );
      this.adxRibbonSolterixSplitButton = new AddinExpress.MSO.ADXRibbonSplitButton( this.components );
      this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu( this.components );
      this.adxRibbonButtonSettings = new AddinExpress.MSO.ADXRibbonButton( this.components );
      this.adxOutlookEvents = new AddinExpress.MSO.ADXOutlookAppEvents( this.components );
      this.adxRibbonContextMenu = new AddinExpress.MSO.ADXRibbonContextMenu( this.components );
      this.adxRibbonMenuSolterix = new AddinExpress.MSO.ADXRibbonMenu( this.components );
      this.adxRibbonButtonAddSenderToBlacklist = new AddinExpress.MSO.ADXRibbonButton( this.components );
      this.adxRibbonButtonArchiveMessage = new AddinExpress.MSO.ADXRibbonButton( this.components );
      this.adxRibbonFolderContextMenu = new AddinExpress.MSO.ADXRibbonContextMenu( this.components );
      this.adxRibbonButtonArchiveFolder = new AddinExpress.MSO.ADXRibbonButton( this.components );
      this.folderImageList_16 = new System.Windows.Forms.ImageList( this.components );
      // 
      // adxRibbonTabBuildIn
      // 
      this.adxRibbonTabBuildIn.Caption = "BuildIn";
      this.adxRibbonTabBuildIn.Controls.Add( this.adxRibbonGroupSolterix );
      this.adxRibbonTabBuildIn.Id = "adxRibbonTab_d485e359cbde4778a215298073696bb5";
      this.adxRibbonTabBuildIn.IdMso = "TabMail";
      this.adxRibbonTabBuildIn.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonGroupSolterix
      // 
      this.adxRibbonGroupSolterix.Caption = "SOLTERIX";
      this.adxRibbonGroupSolterix.Controls.Add( this.adxRibbonSolterixSplitButton );
      this.adxRibbonGroupSolterix.Id = "adxRibbonGroup_d3455598c2194b869e80970ed3c91dd4";
      this.adxRibbonGroupSolterix.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroupSolterix.InsertAfterId = "GroupMailNew";
      this.adxRibbonGroupSolterix.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonSolterixSplitButton
      // 
      this.adxRibbonSolterixSplitButton.Caption = "SOLTERIX";
      this.adxRibbonSolterixSplitButton.Controls.Add( this.adxRibbonMenu1 );
      this.adxRibbonSolterixSplitButton.Glyph = global::SelveNex.Properties.Resources.solterix_32;
      this.adxRibbonSolterixSplitButton.Id = "adxRibbonSplitButton_ee7b8e5c384a4649a0dc7c5fb18f0b34";
      this.adxRibbonSolterixSplitButton.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonSolterixSplitButton.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonSolterixSplitButton.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonSolterixSplitButton.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler( this.adxRibbonSolterixSplitButton_OnClick );
      // 
      // adxRibbonMenu1
      // 
      this.adxRibbonMenu1.Caption = "adxRibbonMenu1";
      this.adxRibbonMenu1.Controls.Add( this.adxRibbonButtonSettings );
      this.adxRibbonMenu1.Id = "adxRibbonMenu_2655dcd262344aa79aaada261fdbb4b8";
      this.adxRibbonMenu1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonMenu1.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      // 
      // adxRibbonButtonSettings
      // 
      this.adxRibbonButtonSettings.Caption = "Settings";
      this.adxRibbonButtonSettings.Id = "adxRibbonButton_35eeb34f5b8240888030398c4e23b125";
      this.adxRibbonButtonSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButtonSettings.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButtonSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonButtonSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler( this.adxRibbonMenuButtonSettings_OnClick );
      // 
      // adxOutlookEvents
      // 
      this.adxOutlookEvents.HandleEvents = ( (AddinExpress.MSO.ADXOutlookAppEvents.HandledOutlookEvents)( resources.GetObject( "adxOutlookEvents.HandleEvents" ) ) );
      this.adxOutlookEvents.Quit += new System.EventHandler( this.adxOutlookEvents_Quit );
      this.adxOutlookEvents.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler( this.adxOutlookEvents_ExplorerActivate );
      this.adxOutlookEvents.ExplorerClose += new AddinExpress.MSO.ADXOlExplorer_EventHandler( this.adxOutlookEvents_ExplorerClose );
      // 
      // adxRibbonContextMenu
      // 
      this.adxRibbonContextMenu.ContextMenuNames.AddRange( new string[] {
            "Outlook.Explorer.ContextMenuMailItem",
            "Outlook.Explorer.ContextMenuMultipleItems"} );
      this.adxRibbonContextMenu.Controls.Add( this.adxRibbonMenuSolterix );
      this.adxRibbonContextMenu.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonMenuSolterix
      // 
      this.adxRibbonMenuSolterix.Caption = "SOLTERIX";
      this.adxRibbonMenuSolterix.Controls.Add( this.adxRibbonButtonAddSenderToBlacklist );
      this.adxRibbonMenuSolterix.Controls.Add( this.adxRibbonButtonArchiveMessage );
      this.adxRibbonMenuSolterix.Glyph = ( (object)( resources.GetObject( "adxRibbonMenuSolterix.Glyph" ) ) );
      this.adxRibbonMenuSolterix.Id = "adxRibbonMenu_ca443eadd0fb44f7b3dcfd66e16889a3";
      this.adxRibbonMenuSolterix.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonMenuSolterix.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonButtonAddSenderToBlacklist
      // 
      this.adxRibbonButtonAddSenderToBlacklist.Caption = "Add sender to blacklist";
      this.adxRibbonButtonAddSenderToBlacklist.Glyph = global::SelveNex.Properties.Resources.blacklist_16;
      this.adxRibbonButtonAddSenderToBlacklist.Id = "adxRibbonButton_edea301a7c254f21abebacf0e704a443";
      this.adxRibbonButtonAddSenderToBlacklist.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButtonAddSenderToBlacklist.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButtonAddSenderToBlacklist.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler( this.adxCommandBarButtonRibbonAddSenderToBlacklist_OnClick );
      this.adxRibbonButtonAddSenderToBlacklist.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler( this.adxRibbonButtonAddSenderToBlacklist_PropertyChanging );
      // 
      // adxRibbonButtonArchiveMessage
      // 
      this.adxRibbonButtonArchiveMessage.Caption = "Archive messages";
      this.adxRibbonButtonArchiveMessage.Glyph = global::SelveNex.Properties.Resources.archive_16;
      this.adxRibbonButtonArchiveMessage.Id = "adxRibbonButton_e050f3b140ce49909b1c82f0adaee292";
      this.adxRibbonButtonArchiveMessage.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButtonArchiveMessage.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButtonArchiveMessage.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler( this.adxRibbonButtonArchiveMessage_OnClick );
      this.adxRibbonButtonArchiveMessage.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler( this.adxRibbonButtonArchiveMessage_PropertyChanging );
      // 
      // adxRibbonFolderContextMenu
      // 
      this.adxRibbonFolderContextMenu.ContextMenuNames.AddRange( new string[] {
            "Outlook.Explorer.ContextMenuFolder"} );
      this.adxRibbonFolderContextMenu.Controls.Add( this.adxRibbonButtonArchiveFolder );
      this.adxRibbonFolderContextMenu.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonButtonArchiveFolder
      // 
      this.adxRibbonButtonArchiveFolder.Caption = "Archive this folder";
      this.adxRibbonButtonArchiveFolder.Glyph = global::SelveNex.Properties.Resources.archive_16;
      this.adxRibbonButtonArchiveFolder.Id = "adxRibbonButton_1b2a72933eab4e4bbef2e36f1362822c";
      this.adxRibbonButtonArchiveFolder.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButtonArchiveFolder.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButtonArchiveFolder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler( this.adxRibbonButtonArchiveFolder_OnClick );
      this.adxRibbonButtonArchiveFolder.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler( this.adxRibbonButtonArchiveFolder_PropertyChanging );
      // 
      // folderImageList_16
      // 
      this.folderImageList_16.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "folderImageList_16.ImageStream" ) ) );
      this.folderImageList_16.TransparentColor = System.Drawing.Color.Transparent;
      this.folderImageList_16.Images.SetKeyName( 0, "favicon_16.png" );
      this.folderImageList_16.Images.SetKeyName( 1, "OutQueue_16.png" );
      this.folderImageList_16.Images.SetKeyName( 2, "Spam_16.png" );
      this.folderImageList_16.Images.SetKeyName( 3, "MailDepot_16.png" );
      this.folderImageList_16.Images.SetKeyName( 4, "MailSealer_16.png" );
      this.folderImageList_16.Images.SetKeyName( 5, "Settings_16.png" );
      // 
      // AddinModule
      // 
      this.AddinName = "SOLTERIX Outlook Addin";
      this.RegisterForAllUsers = true;
      this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler( this.AddinModule_AddinInitialize );
      this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler( this.AddinModule_AddinStartupComplete );
      this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler( this.AddinModule_AddinBeginShutdown );
      this.OnError += new ADXError_EventHandler( this.AddinModule_OnError );

    }

    // required method for Designer support - do not modify the contents of this method with the code editor
    public override System.ComponentModel.IContainer GetContainer()
    {
      // Creates the container lazily, so this method never returns null.
      if ( components == null )
      {
        components = new System.ComponentModel.Container();
      }
      return components;
    }
    #region ADX register

    /// <summary>
    /// Runs during COM registration and hands the type to Add-in Express for registration.
    /// </summary>
    [ComRegisterFunction()]
    public static void AddinRegister( Type t )
    {
      AddinExpress.MSO.ADXAddinModule.ADXRegister( t );
    }

    [ComUnregisterFunction()]
    public static void AddinUnregister( Type t )
    {
      AddinExpress.MSO.ADXAddinModule.ADXUnregister( t );
    }

    

    /// <summary>
    /// Only defers to the base implementation.
    /// </summary>
    public override void UninstallControls()
    {
      base.UninstallControls();
    }
    #endregion



    /// <summary>
    /// The order matters here: exception hooks first, then the TLS setting, then App
    /// initialization, because the services resolved next come from App.Provider, and SetupControls
    /// needs App images and I18n texts.
    /// </summary>
    private void AddinModule_AddinInitialize( object sender, EventArgs e )
    {
      _log.Information( $"Outlook Version {OutlookVersionHelper.HostVersion} (Outlook {OutlookVersionHelper.OutlookVersion})" );
      _log.Debug( "=> Begin AddinInitialize" );

      // add global error listening
      Application.ThreadException += new ThreadExceptionEventHandler( Application_OnThreadException );
      // These handlers only log; they do not stop the exception from propagating or mark it as
      // handled.
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler( CurrentDomain_OnUnhandledException );
      TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>( TaskScheduler_OnUnobservedTaskException );

      // allow TLS 1.1 and 1.2, TLS 1.0 is deprecated
      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

      // initialize the application and configure dependency injection
      App.Instance.Initialize();

      // prepare dependencies
      _synchronizationService = App.Provider.GetRequiredService<ISynchronizationService>();
      // The same client instance backs the IsConnected checks in the Enabled callbacks and in
      // PrepareSolterixDesktopConnection.
      _solterixDesktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();

      // Overrides the designer captions and glyphs with localized texts and App images; the split
      // button starts as "Disconnected".
      SetupControls();
      SetupSolterixDesktopClient();

      _log.Debug( "=> End AddinInitialize" );
    }

    private void AddinModule_AddinStartupComplete( object sender, EventArgs e )
    {
      _log.Debug( "=> Begin AddinStartupComplete" );
      _log.Debug( "<= End AddinStartupComplete" );
    }

    private void AddinModule_AddinBeginShutdown( object sender, EventArgs e )
    {
      _log.Debug( "=> Begin AddinBeginShutdown ..." );
      // App shutdown runs at the start of add-in shutdown, and the Quit event flushes the log
      // separately.
      App.Instance.Shutdown();
    }

    /// <summary>
    /// Logs the inner exception when one exists, otherwise the error itself, and marks it handled
    /// so Add-in Express does not process it further.
    /// </summary>
    private void AddinModule_OnError( ADXErrorEventArgs e )
    {
      // find root engine (exception)
      var ex = e.ADXError.InnerException ?? e.ADXError;
      _log.Error( ex, "Unhandled exception: {Message}", ex.Message );

      e.Handled = true;
    }

    // method is used to handle unhandled exceptions on the app domain
    private void CurrentDomain_OnUnhandledException( object sender, UnhandledExceptionEventArgs e )
    {
      // ExceptionObject need not be an Exception, so other values are wrapped using their ToString
      // text, or "Unknown Exception" when the object is null.
      var ex = e.ExceptionObject as Exception ?? new Exception( e.ExceptionObject?.ToString() ?? "Unknown Exception" );
      _log.Error( ex, "UnhandledException: {Message}", ex.Message );
    }

    // method is used to handle exceptions on the Windows Forms UI threads
    private void Application_OnThreadException( object sender, ThreadExceptionEventArgs e )
    {
      Exception ex = e.Exception;
      _log.Error( ex, "ThreadException {Message}", ex.Message );
    }

    // method is used to handle task exceptions on the app domain
    private void TaskScheduler_OnUnobservedTaskException( object sender, UnobservedTaskExceptionEventArgs e )
    {
      AggregateException ex = e.Exception;
      _log.Error( ex, "UnobservedTaskException {Message}", ex.Message );
    }

    private void SetupControls()
    {
      _log.Debug( "SetupControls ..." );
      // setup
      this.adxRibbonSolterixSplitButton.ScreenTip = "SOLTERIX Outlook Addin";
      // The SuperTip shows the App version when the user hovers over the split button.
      this.adxRibbonSolterixSplitButton.SuperTip = $"Version: {App.Instance.Version}";
      this.adxRibbonSolterixSplitButton.Glyph = App.GetImage( "solterix_32" );
      // This caption stays until the client raises Connected.
      this.adxRibbonSolterixSplitButton.Caption = I18n.GetText( "Disconnected" );

      this.adxRibbonButtonSettings.Caption = I18n.GetText( "Settings" );
      this.adxRibbonButtonSettings.Glyph = App.GetImage( "settings_16" );

      this.adxRibbonMenuSolterix.Glyph = App.GetImage( "solterix_16" );

      this.adxRibbonButtonAddSenderToBlacklist.Caption = I18n.GetText( "AddSenderToBlacklist" );
      this.adxRibbonButtonAddSenderToBlacklist.Glyph = App.GetImage( "blacklist_16" );

      this.adxRibbonButtonArchiveMessage.Caption = I18n.GetText( "ArchiveMessages" );
      this.adxRibbonButtonArchiveMessage.Glyph = App.GetImage( "archive_16" );

      this.adxRibbonButtonArchiveFolder.Caption = I18n.GetText( "ArchiveThisFolder" );
      this.adxRibbonButtonArchiveFolder.Glyph = App.GetImage( "archive_16" );
    }

    private void SetupSolterixDesktopClient()
    {
      // Events are wired only when the registered client is the concrete SolterixDesktopClient.
      // With any other implementation, the caption is never updated from "Disconnected".
      var client = App.Provider.GetRequiredService<ISolterixDesktopClient>() as SolterixDesktopClient;
      if ( client != null )
      {
        client.Connected += ( s, ea ) =>
        {
          // Event callbacks may arrive from the client, so ribbon changes are routed through the
          // synchronization service's Invoke.
          _synchronizationService.Invoke( () =>
          {
            this.adxRibbonSolterixSplitButton.Caption = I18n.GetText( "Connected" );
          } );
        };
        client.Disconnected += ( s, ea ) =>
        {
          _synchronizationService.Invoke( () =>
          {
            // On disconnect, the blacklist and archive dialogs are closed before the caption is
            // reset, because both depend on the desktop connection.
            SenderBlacklistForm.CloseInstanceDialog();
            ArchiveMailsForm.CloseInstanceDialog();
            this.adxRibbonSolterixSplitButton.Caption = I18n.GetText( "Disconnected" );
          } );
        };
      }
    }

    /// <summary>
    /// First tries the handle of Outlook's active explorer. If there is no explorer or its handle
    /// is zero, it falls back to the system's active window, and it can return null when neither is
    /// found.
    /// </summary>
    public Win32Window GetActiveOutlookExplorerWindow()
    {
      var activeExplorer = _outlookApp?.ActiveExplorer();
      if ( activeExplorer != null )
      {
        var hWnd = this.GetOutlookWindowHandle( activeExplorer );
        if ( hWnd != IntPtr.Zero )
        {
          return new Win32Window( hWnd );
        }
        else
        {
          _log.Warning( $"GetActiveWin32Window: No WindowHandle found." );
        }
      }

      _log.Debug( $"No active Outlook explorer window found. Try to get the active application window ..." );
      var window = Solterix.Outlook.Win32Window.ActiveWindow();
      if ( window == null )
      {
        _log.Warning( $"GetActiveWin32Window: No active window found." );
      }
      return window;
    }

    /// <summary>
    /// With no window found it returns the primary screen; otherwise it returns the screen that
    /// contains the window.
    /// </summary>
    public System.Windows.Forms.Screen GetActiveOutlookExplorerScreen()
    {
      var win32Window = GetActiveOutlookExplorerWindow();
      if ( win32Window == null )
        return System.Windows.Forms.Screen.PrimaryScreen;

      return Solterix.Outlook.Win32Window.ScreenOfWindow( win32Window.Handle );
    }


    /// <summary>
    /// The main button shows the desktop window only after the connection is confirmed or
    /// established; a declined start dialog ends the click silently.
    /// </summary>
    private void adxRibbonSolterixSplitButton_OnClick( object sender, IRibbonControl control, bool pressed )
    {
      try
      {
        _log.Debug( "=> Begin handle adxRibbonSolterixSplitButton" );

        if ( PrepareSolterixDesktopConnection() )
        {
          ShowSolterixDesktopWindow();
        }

        _log.Debug( "<= End handle adxRibbonSolterixSplitButton" );
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling adxRibbonSolterixSplitButton button. {Message}", ex.Message );
        MessageBoxForm.ShowError( ex.Message, Win32Window.ActiveWindow() );
      }
    }

    private void adxRibbonMenuButtonSettings_OnClick( object sender, IRibbonControl control, bool pressed )
    {
      try
      {
        _log.Debug( "=> Begin handle settings button" );

        // The using block disposes the settings form once the modal dialog closes.
        using ( var menuForm = new SettingsForm() )
        {
          // The form gets the explorer window, while its dialog owner is the current active
          // window.
          menuForm.CurrentOutlookExplorer = GetActiveOutlookExplorerWindow();
          menuForm.TopMost = true;
          menuForm.ShowDialog( Win32Window.ActiveWindow() );
        }

        _log.Debug( "<= End handle settings button" );
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling settings button. {Message}", ex.Message );
        MessageBoxForm.ShowError( ex.Message, Win32Window.ActiveWindow() );
      }
    }

    private void adxCommandBarButtonRibbonAddSenderToBlacklist_OnClick( object sender, IRibbonControl control, bool pressed )
    {
      try
      {
        _log.Debug( "=> Begin handle AddSenderToBlacklist menu" );

        if ( PrepareSolterixDesktopConnection() )
        {
          var selection = ( _outlookApp.ActiveExplorer() as _Explorer )?.Selection;
          if ( selection != null )
          {
            // The Select is lazy, so each conversion happens once, during the foreach below.
            var mailItems = selection.GetSelectedMailItems().Select( mailItem => OutlookMailItem.FromOutlookItem( mailItem ) );
            var senderAddresses = new HashSet<string>();
            foreach ( var mailItem in mailItems )
            {
              // filter the valid senderAddresses
              if ( mailItem.SenderAddress != null && mailItem.SenderAddress.Contains( '@' ) )
              {
                // normalize to lowercase
                senderAddresses.Add( mailItem.SenderAddress.ToLower() );
              }
            }

            // An empty set is still passed to the service when no selected mail has a usable
            // address.
            var blacklistService = App.Provider.GetRequiredService<IBlacklistService>();
            blacklistService.AddSenderAddressesToBlacklist( senderAddresses );
          }
        }

        _log.Debug( "<= End handle AddSenderToBlacklist menu" );
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling AddSenderToBlacklist menu. {Message}", ex.Message );
        MessageBoxForm.ShowError( ex.Message, Win32Window.ActiveWindow() );
      }
    }

    private void adxRibbonButtonArchiveFolder_OnClick( object sender, IRibbonControl control, bool pressed )
    {
      try
      {
        _log.Debug( "=> Begin handle archive folder menu" );

        if ( PrepareSolterixDesktopConnection() )
        {
          // The ribbon context is the folder that was right-clicked; when it is not a MAPIFolder,
          // nothing is archived.
          var mailFolder = control.Context as MAPIFolder;

          if ( mailFolder != null )
          {
            // Any answer other than Yes archives only the folder itself, without its subfolders.
            bool includeSubFolders = MessageBoxForm.Confirm( I18n.GetText( "DoYouWantToIncludeAllSubFolders" ), GetActiveOutlookExplorerWindow() ) == DialogResult.Yes;
            var mailItems = mailFolder.GetSelectedMails( includeSubFolders );
            var archiveService = App.Provider.GetRequiredService<IMailArchivingService>();
            archiveService.ArchiveMessages( mailItems );
          }
        }

        _log.Debug( "<= End handle archive folder menu" );
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling archive folder menu. {Message}", ex.Message );
        MessageBoxForm.ShowError( ex.Message, Win32Window.ActiveWindow() );
      }
    }

    private void adxRibbonButtonArchiveMessage_OnClick( object sender, IRibbonControl control, bool pressed )
    {
      try
      {
        _log.Debug( "=> Begin handle archive message menu" );

        if ( PrepareSolterixDesktopConnection() )
        {
          var selection = ( _outlookApp.ActiveExplorer() as _Explorer ).Selection;

          if ( selection != null )
          {
            // ToList converts every selected item before the archive service receives the list.
            var mailItems = selection.GetSelectedMailItems().Select( mailItem => OutlookMailItem.FromOutlookItem( mailItem ) ).ToList();
            var archiveService = App.Provider.GetRequiredService<IMailArchivingService>();
            archiveService.ArchiveMessages( mailItems );
          }
        }

        _log.Debug( "<= End handle archive message menu" );

      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling archive message menu. {Message}", ex.Message );
        MessageBoxForm.ShowError( ex.Message, Win32Window.ActiveWindow() );
      }

    }

    /// <summary>
    /// The Enabled state is recomputed from IsConnected whenever the ribbon asks; other properties
    /// keep their value. If an exception occurs, it is logged and the value is left unchanged.
    /// </summary>
    private void adxRibbonButtonArchiveFolder_PropertyChanging( object sender, ADXRibbonPropertyChangingEventArgs e )
    {
      try
      {
        if ( e.PropertyType == ADXRibbonControlPropertyType.Enabled )
        {
          e.Value = _solterixDesktopClient.IsConnected;
        }
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling property changing for adxRibbonButtonArchiveFolder. {Message}", ex.Message );
      }
    }

    /// <summary>
    /// Uses the same IsConnected rule as the folder archive button.
    /// </summary>
    private void adxRibbonButtonAddSenderToBlacklist_PropertyChanging( object sender, ADXRibbonPropertyChangingEventArgs e )
    {
      try
      {
        if ( e.PropertyType == ADXRibbonControlPropertyType.Enabled )
        {
          e.Value = _solterixDesktopClient.IsConnected;
        }
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling property changing for adxRibbonButtonAddSenderToBlacklist. {Message}", ex.Message );
      }
    }

    /// <summary>
    /// Uses the same IsConnected rule as the other two context buttons.
    /// </summary>
    private void adxRibbonButtonArchiveMessage_PropertyChanging( object sender, ADXRibbonPropertyChangingEventArgs e )
    {
      try
      {
        if ( e.PropertyType == ADXRibbonControlPropertyType.Enabled )
        {
          e.Value = _solterixDesktopClient.IsConnected;
        }
      }
      catch ( Exception ex )
      {
        _log.Error( ex, "Error while handling property changing for adxRibbonButtonArchiveMessage. {Message}", ex.Message );
      }
    }



    private void adxOutlookEvents_Quit( object sender, EventArgs e )
    {
      // Flushes and closes the Serilog logger when Outlook quits, so buffered log entries are
      // written.
      Serilog.Log.CloseAndFlush();
    }

    private void adxOutlookEvents_ExplorerActivate( object sender, object explorer )
    {
      _log.Debug( "ExplorerActivate ..." );

      // The listener follows the foreground window's handle, not the explorer object passed in.
      var hWnd = Win32Window.ActiveWindow().Handle;
      if ( _nativeWindowListener != null )
      {
        // Activating the same window again keeps the existing listener and does not add a second
        // handler.
        if ( _nativeWindowListener.Handle == hWnd )
        {
          return;  // already listening, no need to listen twice
        }
        else
        {
          // remove the registered event
          _nativeWindowListener.WindowPositionChanged -= HandleExplorerWindowPositionChanged;
        }

      }

      _log.Debug( "Create new NativeWindowListener ..." );
      // The old listener is unsubscribed but not disposed before being replaced.
      _nativeWindowListener = NativeWindowListener.FromHandle( hWnd );
      _nativeWindowListener.WindowPositionChanged += HandleExplorerWindowPositionChanged;
    }

    private void adxOutlookEvents_ExplorerClose( object sender, object explorer )
    {
    }

    private void HandleExplorerWindowPositionChanged( object sender, EventArgs e )
    {
      // Repositioning only happens when both SetWindowPosition and FollowOutlookPosition are
      // enabled. The move is then debounced at ApplicationIdle priority, so it runs once, after
      // the burst of position events ends.
      if ( Settings.Instance.SetWindowPosition == false || Settings.Instance.FollowOutlookPosition == false ) return;

      // we need to postpone position changed
      positionChangedThrottle.Debounce( 1, ( parm ) =>
      {
        SetSolterixDesktopWindowPosition();
      }, priority: DispatcherPriority.ApplicationIdle );

    }

    /// <summary>
    /// Returns true at once when already connected. Otherwise it returns false with an error
    /// message if the desktop app is not installed, or returns the result of the start dialog.
    /// </summary>
    private bool PrepareSolterixDesktopConnection()
    {
      if ( _solterixDesktopClient.IsConnected == false )
      {
        if ( SolterixDesktopApplication.IsInstalled == false )
        {
          MessageBoxForm.ShowError( I18n.GetText( "SOLTERIXDesktopNotFoundPleaseMakeSureSOLTERIXDesktopIsInstalled" ), GetActiveOutlookExplorerWindow() );
          return false;
        }

        bool connectionStarted = StartSolterixDesktopForm.ShowStartSolterixDesktopDialog( GetActiveOutlookExplorerWindow() );

        if ( connectionStarted == false )
          return false;
      }

      return true;
    }


    /// <summary>
    /// When SetWindowPosition is on, the window is shown at the computed explorer bounds; otherwise
    /// it is toggled with a null position.
    /// </summary>
    public void ShowSolterixDesktopWindow()
    {
      try
      {
        Rectangle? position = null;

        if ( Settings.Instance.SetWindowPosition )
        {
          position = CalculateActiveExplorerWindowPosition();
        }

        var desktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();

        if ( Settings.Instance.SetWindowPosition )
        {
          desktopClient.ShowMainWindow( position );
        }
        else
        {
          desktopClient.ToggleMainWindow( position );
        }
      }
      catch ( Exception ex )
      {
        // The inner exception's message is shown when there is one; this error is displayed but
        // not logged.
        if ( ex.InnerException != null )
        {
          ex = ex.InnerException;
        }
        MessageBoxForm.ShowError( ex.Message, GetActiveOutlookExplorerWindow() );
      }

    }

    /// <summary>
    /// A minimized explorer hides the desktop main window; any other state moves it to the freshly
    /// computed bounds.
    /// </summary>
    private void SetSolterixDesktopWindowPosition()
    {
      var desktopClient = App.Provider.GetRequiredService<ISolterixDesktopClient>();

      if ( GetActiveOutlookExplorerWindow().GetWindowState() == Solterix.Outlook.ShowWindowCommands.ShowMinimized )
      {
        desktopClient.HideMainWindow();
      }
      else
      {
        var position = CalculateActiveExplorerWindowPosition();
        desktopClient.SetMainWindowPosition( position );
      }

    } // SetSolterixDesktopWindowPosition

    /// <summary>
    /// Worked example: a non-maximized window at X=100, Y=50, W=800, H=600 grows to 93, 43, 814,
    /// 614. With offsets left 40, right 20, top 10 and bottom 30, the result is X=133, W=754, Y=53,
    /// H=574.
    /// </summary>
    private Rectangle CalculateActiveExplorerWindowPosition()
    {
      var win32Window = GetActiveOutlookExplorerWindow();
      var windowState = win32Window.GetWindowState();

      var offsetTop = Settings.Instance.OffsetTop;
      var offsetRight = Settings.Instance.OffsetRight;
      var offsetBottom = Settings.Instance.OffsetBottom;
      var offsetLeft = Settings.Instance.OffsetLeft;


      // get the window bounds
      var bounds = win32Window.GetWindowBounds();

      // windows thinks the window is a few pixels larger
      if ( windowState != Solterix.Outlook.ShowWindowCommands.Maximize )
      {
        // Expands each edge by 7 pixels for windows that are not maximized; maximized windows keep
        // their reported bounds.
        bounds.X -= 7;
        bounds.Y -= 7;
        bounds.Width += 14;
        bounds.Height += 14;
      }

      // calculate the offsets
      bounds.X += offsetLeft;
      // Width and height shrink by the sum of the opposite offsets, so large offsets can make them
      // zero or negative.
      bounds.Width -= ( offsetLeft + offsetRight );
      bounds.Y += offsetTop;
      bounds.Height -= ( offsetTop + offsetBottom );

      return bounds;

    } // CalculateActiveExplorerWindowPosition
  }
}
