/*
 * Finds the installed desktop program, starts it, and reads its settings file. The properties are
 * computed on every read. IsInstalled and InstallPath probe the file system again each time, and
 * ServiceConfig re-reads settings.json each time. LaunchApplication requires an install to be
 * found and starts the executable with --autorun from its own folder.
 */
using System;
using System.Diagnostics;
using System.IO;

using Solterix.Outlook;

using Serilog;


namespace SelveNex.SolterixDesktop
{
    public class SolterixDesktopApplication
    {
        public static string ExecutableName => "SOLTERIX Desktop.exe";
        
        /// <summary>
        /// Each read runs the full folder search.
        /// </summary>
        public static bool IsInstalled => InstallPath != null;
        
        public static string InstallPath => GetInstallPath();
        
        public static string DataPath => GetDataPath();

        public static SolterixDesktopSettings ServiceConfig => GetServiceConfig();

        /// <summary>
        /// Throws when no install is found. Otherwise it returns true if the started process is
        /// still running at the moment of the check and false if it has already exited.
        /// </summary>
        public static bool LaunchApplication()
        {
            if (!IsInstalled) { throw new Exception("SOLTERIX Desktop not found.\r\nPlease make sure SOLTERIX Desktop is installed."); }

            string executablePath = Path.Combine(InstallPath!, ExecutableName);

            // With UseShellExecute off, the executable is started directly rather than through the
            // shell.
            Process? process = Process.Start(new ProcessStartInfo
            {
                UseShellExecute = false,
                WorkingDirectory = InstallPath!,
                FileName = executablePath,
                Arguments = "--autorun"
            });

            return process!.HasExited == false;
        }

        /// <summary>
        /// Checks the per-user install under local app data first, then the 64-bit Program Files
        /// folder, then the x86 one. The first folder holding the executable wins, and null is
        /// returned if none does.
        /// </summary>
        private static string? GetInstallPath()
        {
            string userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "solterix-desktop");

            if (File.Exists(Path.Combine(userPath, ExecutableName)))
            {
                return userPath;
            }

            // An undefined variable is left unexpanded, so the path then does not exist and the
            // check simply fails.
            string machinePath = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramW6432%"), "SOLTERIX Desktop");
            if (File.Exists(Path.Combine(machinePath, ExecutableName)))
            {
                return machinePath;
            }

            string machinePath32 = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%"), "SOLTERIX Desktop");
            if (File.Exists(Path.Combine(machinePath32, ExecutableName)))
            {
                return machinePath32;
            }

            return null;
        }

        private static string? GetDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SOLTERIX Desktop");
        }

        /// <summary>
        /// Reads settings.json from the roaming data folder. A missing file yields default
        /// settings, with port 0 and a null token.
        /// </summary>
        private static SolterixDesktopSettings GetServiceConfig()
        {
            string configFilename = Path.Combine(DataPath!, "settings.json");

            _log.Debug("Load config from file: {ConfigFilename}", configFilename);

            if (File.Exists(configFilename))
            {
                return Json.Deserialize<SolterixDesktopSettings>(File.ReadAllText(configFilename))!;
            }

            _log.Warning("Settings file not found, using defaults");

            return new SolterixDesktopSettings();
        }

        private static readonly ILogger _log = App.GetLogger<SolterixDesktopApplication>();
    }
}
