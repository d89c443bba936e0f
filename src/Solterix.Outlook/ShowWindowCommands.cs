namespace Solterix.Outlook
{
    /// <summary>
    /// The show states of a window, with the values of the Win32 SW_ constants.
    /// </summary>
    public enum ShowWindowCommands
    {
        Hide = 0,
        ShowNormal = 1,
        ShowMinimized = 2,
        Maximize = 3
    }
}
