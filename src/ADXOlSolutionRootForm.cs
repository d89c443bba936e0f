/*
 * Outlook pane that hosts the logo view as its main view. Unlike the other panes, it has no group
 * policy check. Every before-show subscribes once to the session event and picks the main or
 * disconnected view by connection. After-show and after-hide activate and deactivate the hosted
 * view, and DPI changes rescale child controls through the base class.
 */
using System;
using AddinExpress.OL;
using SolterixGuiViews;
using SolterixGuiViews.Views;
using Serilog;

namespace SelveNex
{
    public class ADXOlSolutionRootForm : ADXOlBaseForm
    {
        private ILogger Log = Serilog.Log.ForContext<ADXOlSolutionRootForm>();
        private System.ComponentModel.IContainer components;
        
        public ADXOlSolutionRootForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Guarded by the shared flag, so the session handler is attached only on the first show.
        /// Base Dispose detaches it.
        /// </summary>
        private void Initialize()
        {
            if (_formIsInitialized)
            {
                return;
            }

            Log.Debug("ADXOlSolutionRootForm->Initialize ...");
            App.Instance.ClientSessionInitialized += HandleClientSessionInitialized;
            _formIsInitialized = true;
        }

        /// <summary>
        /// Until this runs, the base session handler ignores session events.
        /// </summary>
        private void ADXOlSolutionRootForm_Load(object sender, EventArgs e)
        {
            Log.Debug("ADXOlSolutionRootForm->Load ...");
            _formIsLoaded = true;
        }

        /// <summary>
        /// Initialize runs before the connection check on every show, since nothing here can block
        /// it.
        /// </summary>
        private void ADXOlSolutionRootForm_ADXBeforeFormShow()
        {
            Initialize();
            Log.Debug("ADXOlSolutionRootForm->ADXBeforeFormShow ...");

            // If this shows the disconnected view, the session event swaps in the main view once
            // the form has loaded.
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
        /// Activates the view hosted by the before-show handler; the Show methods do not activate
        /// it themselves.
        /// </summary>
        private void ADXOlSolutionRootForm_ADXAfterFormShow()
        {
            Log.Debug("ADXOlSolutionRootForm->ADXAfterFormShow ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnActivated();
            }
        }

        /// <summary>
        /// The view stays cached after deactivation and is reused on the next show.
        /// </summary>
        private void ADXOlSolutionRootForm_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            Log.Debug("ADXOlSolutionRootForm->ADXAfterFormHide ...");
            var view = GetActiveView();
            if (view != null)
            {
                view.OnDeactivated();
            }
        }

        private void ADXOlSolutionRootForm_ADXDPIChanged(object sender, ADXDPIChangedEventArgs e)
        {
            Log.Debug($"ADXOlSolutionRootForm->ADXDPIChanged DPI: {e.DPI} Factor: {e.DPIFactor} ...");
            UpdateDPI(this, e.DPI, e.DPIFactor);
        }

        /// <summary>
        /// Created once by GetMainView.
        /// </summary>
        protected override BaseView CreateMainView()
        {
            return new LogoView();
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
        /// Designer setup: a 663 x 434 pane with Load, show, hide and DPI handlers wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.ClientSize = new System.Drawing.Size(663, 434);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ADXOlSolutionRootForm";
            this.Text = "SOLTERIX E-Mail Protector";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ADXOlSolutionRootForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.ADXOlSolutionRootForm_ADXAfterFormShow);
            this.ADXAfterFormHide += new AddinExpress.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.ADXOlSolutionRootForm_ADXAfterFormHide);
            this.ADXDPIChanged += new AddinExpress.OL.ADXOlForm.ADXDPIChangedEventHandler(this.ADXOlSolutionRootForm_ADXDPIChanged);
            this.Load += new System.EventHandler(this.ADXOlSolutionRootForm_Load);
            this.ResumeLayout(false);
        }
    }
}
