/*
 * Outlook pane hosting the user settings view behind a group policy switch. Each show checks
 * policy, subscribes to the session event once, and hosts the main view when connected or the
 * disconnected view otherwise. The hosted view is activated after show and deactivated after hide.
 * DPI changes multiply child bounds and fonts by the new factor.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlSettingsForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlSettingsForm>();
        private System.ComponentModel.IContainer components;

        public ADXOlSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs its body only once per instance because of the base flag. Base Dispose undoes the
        /// subscription.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlSettingsForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// Lets the base session handler act; before this, session events are dropped.
        /// </summary>
        private void ADXOlSettingsForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlSettingsForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// A null policy counts as disabled. The method then returns before subscribing or changing
        /// which view is hosted.
        /// </summary>
        private void ADXOlSettingsForm_ADXBeforeFormShow()
        {
            Log.Debug("ADXOlSettingsForm->ADXBeforeFormShow ...");

            if (App.Instance.GroupPolicy == null || App.Instance.GroupPolicy.CommonRules.DisableUserProfileSettings)
            {
                Log.Debug("UserProfileSettings is disabled by policy!");
                return;
            }

            Initialize();

            // Connection is checked on every show. A later session event replaces the disconnected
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
        /// Activation follows the show because the Show methods only add the control.
        /// </summary>
        private void ADXOlSettingsForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlSettingsForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// Deactivation keeps the view cached, so its state survives the hide.
        /// </summary>
        private void ADXOlSettingsForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlSettingsForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlSettingsForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlSettingsForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// GetMainView calls this once and caches the result.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new SettingsView();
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
        /// Designer setup: a 672 x 411 pane with the lifecycle handlers wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(672, 411);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlSettingsForm";
            this.Text = "SOLTERIX Settings";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlSettingsForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlSettingsForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlSettingsForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlSettingsForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlSettingsForm_Load);
            this.ResumeLayout(false);
        }
    }
}
