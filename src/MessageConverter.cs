/*
 * Converts a mail file on disk to another format with Aspose.Email: each method loads the source
 * as a MailMessage and saves it to the target path as EML or as Unicode MSG, disposing the message
 * afterwards.
 */
using Aspose.Email;

namespace SelveNex
{
    public class MessageConverter
    {
        public static void ConvertMapiMessageToInternetMessage(string sourceFilename, string targetFilename)
        {
            using (var message = MailMessage.Load(sourceFilename))
            {
                message.Save(targetFilename, SaveOptions.DefaultEml);
            }
        }

        public static void ConvertInternetMessageToMapiMessage(string sourceFilename, string targetFilename)
        {
            using (var message = MailMessage.Load(sourceFilename))
            {
                var options = SaveOptions.DefaultMsgUnicode;
                // The MSG target keeps the dates carried by the loaded message.
                options.PreserveOriginalDates = true;

                message.Save(targetFilename, options);
            }
        }
    }
}
