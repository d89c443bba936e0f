/*
 * Outlook pane for the MailSealer light view, shown only when group policy allows it. On each
 * show, the pane subscribes once to the app's session event and hosts either the main or the
 * disconnected view, depending on the connection. Show and hide events activate and deactivate the
 * hosted view, and DPI changes rescale child bounds and fonts through the base class.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlMailSealerForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlMailSealerForm>();
        private System.ComponentModel.IContainer components;

        public ADXOlMailSealerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Guarded by the shared flag so the handler is attached at most once per instance. Base
        /// Dispose detaches it.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlMailSealerForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// Enables the base session handler, which does nothing before Load.
        /// </summary>
        private void ADXOlMailSealerForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlMailSealerForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// A missing policy object counts as disabled. In both cases the method returns early
        /// without subscribing or changing the hosted view.
        /// </summary>
        private void ADXOlMailSealerForm_ADXBeforeFormShow()
        {
            Log.Debug("ADXOlMailSealerForm->ADXBeforeFormShow ...");

            if (App.Instance.GroupPolicy == null || App.Instance.GroupPolicy.MailSealerRules.DisableMailSealerLight)
            {
                Log.Debug("MailSealerLight is disabled by policy!");
                return;
            }

            Initialize();

            // Decided again on every show. A disconnected pane switches to the main view when the
            // session event fires after Load.
            if (App.Instance.IsConnected())
            {
                ShowMainView();
            }
            else
            {
                ShowDisconnectedView();
            }
        }

        /// <summary>
        /// Activates whichever view the before-show handler hosted. Nothing happens if policy
        /// blocked it and nothing is hosted.
        /// </summary>
        private void ADXOlMailSealerForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlMailSealerForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// Deactivates without disposing; the cached view is reused on the next show.
        /// </summary>
        private void ADXOlMailSealerForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlMailSealerForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlMailSealerForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlMailSealerForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// Built once by GetMainView and then cached.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new MailSealerLightView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a 300 x 300 pane whose lifecycle handlers are all wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlMailSealerForm";
            this.Text = "SOLTERIX MailSealer light";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlMailSealerForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlMailSealerForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlMailSealerForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlMailSealerForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlMailSealerForm_Load);
            this.ResumeLayout(false);
        }
    }
}
