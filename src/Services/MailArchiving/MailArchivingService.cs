/*
 * Exports a chosen set of Outlook mails one at a time to .eml files in a temp folder and reports
 * each file to the desktop program over the socket client. ArchiveMessages stores the list and
 * opens the archive dialog. The desktop program then sends start and stop events, which the
 * constructor wires to StartArchiving and StopArchiving. Archiving runs on a pool thread: each
 * mail is saved as .msg, converted, the .msg is deleted, the .eml path is published, and a
 * finished message follows. MailItems must be set before start arrives, and StopArchiving relies
 * on the token source that StartArchiving creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using AddinExpress.MSO;

using Microsoft.Office.Interop.Outlook;

using Serilog;

using Solterix.Outlook;

using SelveNex.Forms;
using SelveNex.SolterixDesktop;

using Exception = System.Exception;


namespace SelveNex.Services.MailArchiving
{
    public class MailArchivingService : IMailArchivingService
    {
        private static readonly ILogger _log = App.GetLogger<MailArchivingService>();

        /// <summary>
        /// A new source is created by each StartArchiving call, and StopArchiving cancels only the
        /// most recent one; it is null until the first start.
        /// </summary>
        private CancellationTokenSource? _cts;

        private readonly ISolterixDesktopClient _client;

        /// <summary>
        /// Set by ArchiveMessages and read both by the archive loop and by the desktop client when
        /// it builds the dialog message.
        /// </summary>
        public List<OutlookMailItem>? MailItems { get; set; }

        public MailArchivingService(ISolterixDesktopClient client)
        {
            _client = client;

            // The handlers are registered once per service instance, and both events are raised by
            // the desktop program.
            _client.Subscribe(SocketIoListenEventName.StartMailArchiving, () =>
            {
                StartArchiving();
            });

            _client.Subscribe(SocketIoListenEventName.StopMailArchiving, () =>
            {
                StopArchiving();
            });
        }

        public void ArchiveMessages(List<OutlookMailItem> mails)
        {
            // Stored before the dialog opens, so the list is already in place when a later start
            // event runs the loop.
            MailItems = mails;

            ArchiveMailsForm.ShowInstanceDialog(OutlookWindowHelper.ActiveWindow);
        }

        public void StartArchiving()
        {
            _cts = new CancellationTokenSource();
            // The task is not awaited; an error inside it is logged and ends the loop, and the
            // finished message is still sent.
            ArchiveItems(_cts.Token);
        }

        public void StopArchiving()
        {
            _cts!.Cancel();
        }

        private Task ArchiveItems(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Cancellation is checked only after an item is done, so the item in progress
                    // still finishes and is reported. For example, with 5 mails and a stop during
                    // the 2nd, 2 files are reported and Canceled is true. An exception from any
                    // item ends the whole loop.
                    foreach (var item in MailItems!)
                    {
                        ArchiveMailItem(item);

                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex, "Mail archiving failed: {Message}", ex.Message);
                }
                // Sent on completion, cancel and failure so the desktop program can close its
                // progress.
                _client.MailExportedFinished(new MailItemExportFinishedEventArgs { Canceled = cancellationToken.IsCancellationRequested });
            });
        }
        
        /// <summary>
        /// Looks up the live Outlook item by its entry id, exports it and publishes the file name.
        /// The COM reference is released whether the export succeeds or throws.
        /// </summary>
        private void ArchiveMailItem(OutlookMailItem item)
        {
            var outlookApp = ADXAddinModule.CurrentInstance?.HostApplication as _Application;
            if (outlookApp == null) { throw new Exception("OutlookApp is null!"); }

            // If the entry is not a mail, the cast gives null, ExportMail throws, and the loop's
            // catch ends archiving.
            var mailItem = outlookApp.Session.GetItemFromID(item.EntryId) as MailItem;

            try
            {
                var filename = ExportMail(mailItem!);

                _client.MailItemExported(new MailItemExportedEventArgs
                {
                    EntryId = item.EntryId,
                    Filename = filename
                });
            }
            finally
            {
                // Releasing the reference at once keeps Outlook from holding every opened item
                // until the runtime collects its wrapper.
                if (mailItem != null && Marshal.IsComObject(mailItem))
                {
                    Marshal.ReleaseComObject(mailItem);
                }
            }
        }

        /// <summary>
        /// Outlook saves the mail in .msg format, which is then converted to .eml beside it, and
        /// the .eml path is returned. Names come from the entry id, so exporting the same mail
        /// again overwrites its earlier file.
        /// </summary>
        private string ExportMail(MailItem mailItem)
        {
            var outputPath = Path.Combine(Path.GetTempPath(), "SOLTERIX Outlook Addin");
            // Creating the folder does nothing when it already exists.
            Directory.CreateDirectory(outputPath);

            var msgFilename = Path.Combine(outputPath, $"{mailItem.EntryID}.msg");
            var emlFilename = Path.Combine(outputPath, $"{mailItem.EntryID}.eml");

            try
            {
                mailItem.SaveAs(msgFilename);
                MessageConverter.ConvertMapiMessageToInternetMessage(msgFilename, emlFilename);
                
                return emlFilename;
            }
            finally
            {
                // The intermediate .msg is removed whether or not the conversion succeeded; only
                // the .eml is kept.
                if (File.Exists(msgFilename))
                {
                    File.Delete(msgFilename);
                }
            }
        }
    }
}
