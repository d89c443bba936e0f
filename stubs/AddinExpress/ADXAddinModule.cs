// Stand-in for Add-in Express (AddinExpress.MSO): the add-in module that Office loads; what its handlers throw goes to OnError.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public enum ADXOfficeHostApp { ohaOutlook = 8 }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) => ADXError = error;

        public Exception ADXError { get; }
        public bool Handled { get; set; }
    }

    public class ADXAddinModule : Component
    {
        public ADXAddinModule() => CurrentInstance = this;

        public static ADXAddinModule CurrentInstance { get; private set; }

        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXError_EventHandler OnError;

        public virtual IContainer GetContainer() => null;

        public virtual void UninstallControls()
        {
        }

        public static void ADXRegister(Type t)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(AddinKey(t)))
            {
                key.SetValue("FriendlyName", t.FullName);
                key.SetValue("LoadBehavior", 3);
            }
        }

        public static void ADXUnregister(Type t) => Registry.CurrentUser.DeleteSubKeyTree(AddinKey(t), false);

        private static string AddinKey(Type t) => @"Software\Microsoft\Office\Outlook\Addins\" + (t.GetCustomAttribute<ProgIdAttribute>()?.Value ?? t.FullName);

        // What Office calls on a loaded add-in (IDTExtensibility2): connection, startup complete, begin shutdown.

        /// <summary>
        /// Raises AddinInitialize, then connects the module's Outlook events and shows its ribbon controls in the explorer.
        /// </summary>
        public void OnConnection(object application)
        {
            HostApplication = application;
            Raise(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
            var explorer = (application as _Application)?.ActiveExplorer();
            var components = GetContainer()?.Components.Cast<IComponent>().ToList();
            if (explorer == null || components == null)
                return;
            foreach (var events in components.OfType<ADXOutlookAppEvents>())
                events.Connect(this, (_Application)application, explorer);
            RibbonHost.Show(this, explorer, components.OfType<ADXRibbonControl>().ToList());
        }

        public void OnStartupComplete() => Raise(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));

        public void OnBeginShutdown() => Raise(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));

        /// <summary>
        /// Runs a handler of the module; what it throws goes to OnError, and is shown when no handler marks it handled.
        /// </summary>
        internal void Raise(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                var e = new ADXErrorEventArgs(ex);
                OnError?.Invoke(e);
                if (!e.Handled)
                    MessageBox.Show(ex.ToString(), AddinName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
