using Aspose.Email;
using Microsoft.Extensions.DependencyInjection;
using SelveNex.Services;
using Serilog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace SelveNex
{
    /// <summary>
    /// Represents the main Outlook AddIn application.
    /// </summary>
    public sealed class App : Solterix.Outlook.IApp
    {
        private static readonly object singletonLock = new object();

        private static App instance = null;

        private readonly Solterix.Outlook.Logger _logger;
        private readonly ILogger _log;

        /// <summary>
        /// Gets the name of the App.
        /// </summary>
        public string AppName => "SOLTERIX Outlook Addin";

        /// <summary>
        /// Gets the singleton instance of the application.
        /// </summary>
        public static App Instance
        {
            get
            {
                // The lock makes the first access from concurrent threads create exactly one App;
                // later reads still take the lock.
                lock (singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new App();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// The ServiceProvider.
        /// </summary>
        public static IServiceProvider Provider { get; private set; }

        /// <summary>
        /// Gets the version of the App.
        /// </summary>
        public string Version => GetVersion();

        /// <summary>
        /// Gets the version of the App.
        /// </summary>
        private static string GetVersion()
        {
            try
            {
                // FileVersionInfo can throw when the assembly has no usable file location, so any
                // failure yields "unknown" instead of breaking callers that only display the
                // version.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
            catch
            {
                return "unknown";
            }
        }

        /// <summary>
        /// Gets the path where the assembly is currently located.
        /// </summary>
        public string AssemblyPath => Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));

        /// <summary>
        /// Gets the path where the Application stores its data.
        /// </summary>
        public string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);

        /// <summary>
        /// The appliance session of older versions. This version opens none, so nothing sets these.
        /// </summary>
        public Solterix.Appliance.Api.Types.GroupPolicy GroupPolicy { get; set; }

        public Solterix.Appliance.Api.ApplianceClient Client { get; set; }

        public Solterix.Appliance.Api.UserStore UserStore { get; set; }

        public long UserId { get; set; }

        public event EventHandler ClientSessionInitialized;

        public bool IsConnected()
        {
            return Client != null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        private App()
        {
            // The logger is built before anything else because every later step, including
            // Initialize, writes through it.
            _logger = new Solterix.Outlook.Logger(this);
            _log = _logger.GetLogger<App>();

            _log.Debug("Application created...");
        }

        /// <summary>
        /// Initializes the Application.
        /// </summary>
        public void Initialize()
        {
            _log.Debug("=> Begin initialize application");
            // Order matters: the licence is set before any mail conversion, and settings exist
            // before services are built so services can read Settings.Instance.
            InitalizeLicenses();
            InitializeSettings();

            RegisterServices();

            _log.Debug("<= End initialize application");
        }

         /// <summary>
         /// Initializes the Aspose.Email License file.
         /// </summary>
        private void InitalizeLicenses()
        {
            _log.Debug("Initialize licenses ...");
            var license = new License();
            // The licence file name is relative, so it is resolved by the library rather than from
            // AssemblyPath.
            license.SetLicense("Aspose.Email.lic");
        }

         /// <summary>
         /// Initializes the settings file.
         /// </summary>
        private void InitializeSettings()
        {
            _log.Debug("Initialize settings ...");
            // CreateDirectory does nothing if the folder exists, and settings.json cannot be
            // written into a missing folder.
            Directory.CreateDirectory(AppDataPath);
            Settings.Initialize(Path.Combine(AppDataPath, "settings.json"));
        }

        /// <summary>
        /// Registers the the Application services.
        /// </summary>
        private void RegisterServices()
        {
            _log.Debug("Register services ...");
            var collection = new ServiceCollection();

            // This service is registered as a ready instance, so it is created here at startup;
            // the others are created on first resolve.
            collection.AddSingleton<ISynchronizationService>(new SynchronizationService());
            collection.AddSingleton<SolterixDesktop.ISolterixDesktopClient, SolterixDesktop.SolterixDesktopClient>();
            collection.AddSingleton<IBlacklistService, BlacklistService>();
            collection.AddSingleton<Services.MailArchiving.IMailArchivingService, Services.MailArchiving.MailArchivingService>();

            // Provider stays null until Initialize has run; resolving services earlier fails.
            Provider = collection.BuildServiceProvider();
        }

        /// <summary>
        /// Gets the given image resource from the application.
        /// </summary>
        /// <param name="name">The name of the image.</param>
        /// <returns>The requested image.</returns>
        public static Image GetImage(string name)
        {
            var assembly = typeof(App).Assembly;
            var resource = typeof(App).Namespace + ".Images." + name + ".png";
            // The resource name is "<namespace>.Images.<name>.png", e.g.
            // "SelveNex.Images.archive_16.png"; an unknown name gives a null stream. The image is
            // copied, because an image read from a stream needs that stream open while it is used.
            using (var stream = assembly.GetManifestResourceStream(resource))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Gets the serilog logger for the provided type.
        /// </summary>
        /// <param name="source">The source.</param>
        public static ILogger GetLogger(Type source)
        {
            return Instance._logger.GetLogger(source);
        }

        /// <summary>
        /// Gets the serilog logger for the provided type.
        /// </summary>
        public static ILogger GetLogger<T>()
        {
            return Instance._logger.GetLogger<T>();
        }

        /// <summary>
        /// Shutdowns the Application
        /// </summary>
        public void Shutdown()
        {
            try
            {
                _log.Debug("=> Begin shutdown");
                _log.Debug("<= End shutdown");
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Unhandled exception on shutdown");
            }
            finally
            {
                // The logger is shut down in finally so buffered log entries are flushed even if
                // the shutdown steps throw.
                _logger.Shutdown();
            }
        }
    }
}
