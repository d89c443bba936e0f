/*
 * Folder kinds, with Unknown first and so the default value.
 */
namespace SelveNex
{
    public enum SelveNexFolderTypes
    {
        Unknown,
        SolutionRoot,
        OutQueue,
        Spamfinder,
        MailDepot,
        MailSealer,
        Settings
    }
}
