/*
 * Outlook pane that hosts the outgoing mail queue view, unless group policy disables it. The
 * before-show handler subscribes once to the session event and hosts the main view when connected,
 * or the disconnected view otherwise. After-show and after-hide activate and deactivate the hosted
 * view, and a DPI change rescales every child control through the base class. Load must run before
 * session events can switch views.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlOutgoingQueueForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlOutgoingQueueForm>();
        private System.ComponentModel.IContainer components;

        public ADXOlOutgoingQueueForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The flag makes this a no-op after the first call, so the handler is never attached
        /// twice. Base Dispose removes it.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlOutgoingQueueForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// The base session handler checks this flag and returns while it is false.
        /// </summary>
        private void ADXOlOutgoingQueueForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlOutgoingQueueForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// Returns before subscribing or hosting anything when there is no policy or the queue is
        /// disabled, so a blocked pane stays as it was.
        /// </summary>
        private void ADXOlOutgoingQueueForm_ADXBeforeFormShow()
        {
            Log.Debug("ADXOlOutgoingQueueForm->ADXBeforeFormShow ...");

            if (App.Instance.GroupPolicy == null || App.Instance.GroupPolicy.CommonRules.DisableOutQueue)
            {
                Log.Debug("OutQueue is disabled by policy!");
                return;
            }

            Initialize();

            // Connection is evaluated per show, so hiding and reshowing can switch between the two
            // cached views.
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
        /// Needed because hosting a view does not activate it. Nothing happens when no view is
        /// hosted.
        /// </summary>
        private void ADXOlOutgoingQueueForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlOutgoingQueueForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// Only deactivates the view; it stays cached for the next show.
        /// </summary>
        private void ADXOlOutgoingQueueForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlOutgoingQueueForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlOutgoingQueueForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlOutgoingQueueForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// Created on the first main-view show and cached until ResetViews.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new OutgoingQueueView();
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
        /// Designer setup of a 300 x 300 pane that wires Load, show, hide and DPI handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlOutgoingQueueForm";
            this.Text = "SOLTERIX Outgoing mail queue";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlOutgoingQueueForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlOutgoingQueueForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlOutgoingQueueForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlOutgoingQueueForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlOutgoingQueueForm_Load);
            this.ResumeLayout(false);
        }
    }
}
