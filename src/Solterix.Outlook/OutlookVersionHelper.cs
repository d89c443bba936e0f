using System;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace Solterix.Outlook
{
    public static class OutlookVersionHelper
    {
        /// <summary>
        /// The version of the hosting Outlook, e.g. "16.0.0.0".
        /// </summary>
        public static string HostVersion => (ADXAddinModule.CurrentInstance?.HostApplication as _Application)?.Version ?? "unknown";

        /// <summary>
        /// The Outlook release of the host version, e.g. "2016" for 16.
        /// </summary>
        public static string OutlookVersion
        {
            get
            {
                switch (HostVersion.Split('.')[0])
                {
                    case "12": return "2007";
                    case "14": return "2010";
                    case "15": return "2013";
                    case "16": return "2016";
                    default: return "unknown";
                }
            }
        }
    }
}
