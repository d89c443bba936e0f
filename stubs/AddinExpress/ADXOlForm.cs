// Stand-in for Add-in Express (AddinExpress.OL, AddinExpress.ToolbarControls): the Outlook pane form with its show and hide events, and the Word control adapter.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.OL
{
    public class ADXAfterFormHideEventArgs : EventArgs
    {
    }

    public class ADXDPIChangedEventArgs : EventArgs
    {
        public ADXDPIChangedEventArgs(int dpi, float dpiFactor)
        {
            DPI = dpi;
            DPIFactor = dpiFactor;
        }

        public int DPI { get; }
        public float DPIFactor { get; }
    }

    public class ADXOlForm : Form
    {
        public delegate void BeforeFormShow_EventHandler();
        public delegate void AfterFormShow_EventHandler();
        public delegate void ADXAfterFormHideEventHandler(object sender, ADXAfterFormHideEventArgs e);
        public delegate void ADXDPIChangedEventHandler(object sender, ADXDPIChangedEventArgs e);

        public event BeforeFormShow_EventHandler ADXBeforeFormShow;
        public event AfterFormShow_EventHandler ADXAfterFormShow;
        public event ADXAfterFormHideEventHandler ADXAfterFormHide;
        public event ADXDPIChangedEventHandler ADXDPIChanged;

        protected override void SetVisibleCore(bool value)
        {
            var wasVisible = Visible;
            if (value && !wasVisible)
                ADXBeforeFormShow?.Invoke();
            base.SetVisibleCore(value);
            if (value && !wasVisible)
                ADXAfterFormShow?.Invoke();
            else if (!value && wasVisible)
                ADXAfterFormHide?.Invoke(this, new ADXAfterFormHideEventArgs());
        }
    }
}

namespace AddinExpress.ToolbarControls
{
    /// <summary>
    /// Lets Windows Forms controls sit on Word's command bars; a form outside Word needs nothing from it.
    /// </summary>
    public class ADXWordControlAdapter : Component
    {
        public ADXWordControlAdapter(IContainer container) => container.Add(this);
    }
}
