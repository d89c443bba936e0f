// The start: Outlook's part for the add-in, played by the stand-ins. Outlook loads the mailbox of .eml files, then, as
// Add-in Express does, the add-in module: its constructor, AddinInitialize, AddinStartupComplete; the explorer runs until
// it is closed, then AddinBeginShutdown and Quit.
using System;
using SelveNex;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: OutlookHost.exe <folder of .eml files>");
                return 2;
            }

            var outlook = Outlook.Application.FromEmlFolder(args[0]);
            var module = new AddinModule();
            module.OnConnection(outlook);
            module.OnStartupComplete();
            outlook.Run();
            module.OnBeginShutdown();
            outlook.Quit();
            return 0;
        }
    }
}
