/*
 * Defines the payloads exchanged with the desktop program over socket.io, each serialized by
 * Json.NET with camel-case names, so X becomes "x" and EntryId becomes "entryId". WindowBounds
 * turns an optional drawing rectangle into plain bounds. The other types either wrap those bounds
 * or carry mail lists and export results.
 */
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SelveNex.SolterixDesktop
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class WindowBounds
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// A null rectangle gives null, so callers can send a command without bounds. Example: a
        /// rectangle at 10,20 sized 800 by 600 gives x 10, y 20, width 800 and height 600.
        /// </summary>
        public static WindowBounds? FromRectangle(Rectangle? rectangle)
        {
            if (rectangle == null)
            {
                return null;
            }

            return new WindowBounds
            {
                X = rectangle.Value.X,
                Y = rectangle.Value.Y,
                Width = rectangle.Value.Width,
                Height = rectangle.Value.Height
            };
        }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AppWindowEventArgs
    {
        public WindowBounds? Bounds { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AddressBlacklistDialogEventArgs
    {
        public WindowBounds? Bounds { get; set; }
        public List<string> Addresses { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MailArchivingEventArgs
    {
        public WindowBounds? Bounds { get; set; }
        /// <summary>
        /// Filled from the archiving service's current mail list when the archive dialog is
        /// requested.
        /// </summary>
        public List<OutlookMailItem> Mails { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MailItemExportedEventArgs
    {
        /// <summary>
        /// Lets the desktop program match the exported file back to its Outlook item.
        /// </summary>
        public string EntryId { get; set; }
        public string Filename { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MailItemExportFinishedEventArgs
    {
        /// <summary>
        /// Reflects the token state when the loop ends, so it is also true if stop arrives after
        /// the last item but before this message is sent. A failure without a stop leaves it false.
        /// </summary>
        public bool Canceled { get; set; }
    }
}
