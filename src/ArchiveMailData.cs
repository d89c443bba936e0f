/*
 * Holds the archiving record for one mail item: an entry ID fixed at construction, a state that
 * starts as Pending, and settable subject, folder path, size and result message.
 */
namespace SelveNex
{
    public class ArchiveMailData
    {
        private string itemEntryID;
        public string ItemEntryID
        {
            get { return itemEntryID; }
        }

        public ArchiveState State { get; set; }

        public string Subject { get; set; }

        public string FolderPath { get; set; }

        public long Size { get; set; }

        public string ResultMsg { get; set; }

        public ArchiveMailData(string itemEntryID)
        {
            this.itemEntryID = itemEntryID;
            this.State = ArchiveState.Pending;
        }
    }
}
