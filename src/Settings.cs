using Solterix.Outlook;
using System;
using System.IO;

namespace SelveNex
{
    /// <summary>
    /// Represents the application settings.
    /// </summary>
    public class Settings
    {
        private string _filename;
        private static Settings _instance;

        public static Settings Instance => _instance;

        /// <summary>
        /// Gets or sets a value indicating whether the ribbon will follow the position of the Outlook window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [set window position]; otherwise, <c>false</c>.
        /// </value>
        public bool SetWindowPosition { get; set; } = true;

        /// <summary>
        /// Gets or sets the offset (in pixel) of the ribbon from the top of the window.
        /// </summary>
        public int OffsetTop { get; set; } = 170;

        /// <summary>
        /// Gets or sets the offset (in pixel) of the ribbon from the right of the window.
        /// </summary>
        public int OffsetRight { get; set; }

        /// <summary>
        /// Gets or sets the offset (in pixel) of the ribbon from the bottom of the window.
        /// </summary>
        public int OffsetBottom { get; set; }

        /// <summary>
        /// Gets or sets the offset (in pixel) of the ribbon from the left of the window.
        /// </summary>
        public int OffsetLeft { get; set; }

        public bool FollowOutlookPosition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings" /> class.
        /// </summary>
        public Settings()
        {
        }

        /// <summary>
        /// Initializes the Settings from the given file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <exception cref="System.InvalidOperationException">Initialize must be called before first usage.</exception>
        public static void Initialize(string filename)
        {
            // A second Initialize is rejected only when an existing instance has no filename; an
            // instance with a filename can be replaced.
            if (_instance != null && string.IsNullOrEmpty(_instance._filename))
            {
                throw new InvalidOperationException("Initialize must be called before first usage.");
            }

            if (File.Exists(filename))
            {
                _instance = LoadFromFile(filename);
            }
            else
            {
                _instance = new Settings();
                _instance._filename = filename;
            }

            // Saving right after loading writes back the file, adding any properties that were
            // missing from it with their defaults.
            _instance.Save();
        }

        /// <summary>
        /// Saves the current settings into its source file.
        /// </summary>
        public void Save()
        {
            var json = Json.Serialize(this);
            // Save needs _filename to be set; it is set only through Initialize, so instances made
            // another way have none.
            File.WriteAllText(_filename, json);
        }

        /// <summary>
        /// Loads the settings from the given file and stores it a the current settings.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>The loaded settings.</returns>
        private static Settings LoadFromFile(string filename)
        {
            // This also assigns _instance, so it becomes the current settings even before
            // Initialize stores the return value.
            _instance = Json.Deserialize<Settings>(File.ReadAllText(filename));
            _instance._filename = filename;

            return _instance;
        }
    }
}
