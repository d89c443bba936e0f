/*
 * Outlook pane that hosts the spam queue view when group policy allows it. Each show checks
 * policy, subscribes to the session event at most once, and hosts the main view when connected or
 * the disconnected view otherwise. After-show and after-hide activate and deactivate the hosted
 * view, and a DPI change rescales child controls through the base class. Load has to run before
 * the session event can switch views.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlSpamfinderForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlSpamfinderForm>();
        private System.ComponentModel.IContainer components;

        public ADXOlSpamfinderForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base flag makes later calls return at once, so the handler is attached only once.
        /// Base Dispose removes it.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlSpamfinderForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// The base session handler returns early while this has not run.
        /// </summary>
        private void ADXOlSpamfinderForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlSpamfinderForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// With no policy object, or with the spam queue disabled, the method returns before
        /// subscribing or hosting a view, so the pane stays as it was.
        /// </summary>
        private void ADXOlSpamfinderForm_ADXBeforeFormShow()
        {
            Log.Debug("ADXOlSpamfinderForm->ADXBeforeFormShow ...");

            if (App.Instance.GroupPolicy == null || App.Instance.GroupPolicy.SpamfinderRules.DisableSpamQueue)
            {
                Log.Debug("Spamfinder is disabled by policy!");
                return;
            }

            Initialize();

            // The choice is made on each show, and a later session event replaces the disconnected
            // view with the main view.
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
        /// Activation comes here because the Show methods only add the control.
        /// </summary>
        private void ADXOlSpamfinderForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlSpamfinderForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// Deactivates the view without disposing it; it stays cached for the next show.
        /// </summary>
        private void ADXOlSpamfinderForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlSpamfinderForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlSpamfinderForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlSpamfinderForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// Built once by GetMainView and cached until ResetViews.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new SpamQueueView();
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
        /// Designer setup: a 685 x 451 pane with the lifecycle handlers wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(685, 451);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlSpamfinderForm";
            this.Text = "SOLTERIX Spamfinder";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlSpamfinderForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlSpamfinderForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlSpamfinderForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlSpamfinderForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlSpamfinderForm_Load);
            this.ResumeLayout(false);
        }
    }
}
