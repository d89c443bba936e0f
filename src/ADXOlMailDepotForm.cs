/*
 * Outlook pane that hosts the MailDepot view, gated by group policy. Load marks the form as
 * loaded. Before each show, the pane checks policy, subscribes to the session event once, and
 * picks the main or disconnected view by connection state. After show and hide, the pane activates
 * or deactivates the hosted view. DPI changes rescale all child controls through the base class.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlMailDepotForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlMailDepotForm>();
        private System.ComponentModel.IContainer components;

        public ADXOlMailDepotForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Idempotent through the base flag, so repeated shows subscribe only once. Base Dispose
        /// removes the handler.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlMailDepotForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// Until this runs, the base session handler ignores session events.
        /// </summary>
        private void ADXOlMailDepotForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlMailDepotForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// When there is no policy object, or when MailDepot is disabled, the method returns before
        /// subscribing or adding a view. The pane then keeps whatever it already hosted.
        /// </summary>
        private void ADXOlMailDepotForm_ADXBeforeFormShow()
        {
            Log.Debug("ADXOlMailDepotForm->ADXBeforeFormShow ...");

            if (App.Instance.GroupPolicy == null || App.Instance.GroupPolicy.MailDepotRules.DisableMailDepot)
            {
                Log.Debug("MailDepot is disabled by policy!");
                return;
            }

            Initialize();

            // Connection is checked on every show. If the pane starts disconnected, the session
            // event later swaps in the main view.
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
        /// Activation happens here because the Show methods only host the view.
        /// </summary>
        private void ADXOlMailDepotForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlMailDepotForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// The view is deactivated but stays cached, so showing the pane again reuses it.
        /// </summary>
        private void ADXOlMailDepotForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlMailDepotForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlMailDepotForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlMailDepotForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// The view that GetMainView creates once and caches.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new MailDepotView();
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
        /// Designer setup that wires the Load, show, hide and DPI handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlMailDepotForm";
            this.Text = "SOLTERIX MailDepot";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlMailDepotForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlMailDepotForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlMailDepotForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlMailDepotForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlMailDepotForm_Load);
            this.ResumeLayout(false);
        }
    }
}
