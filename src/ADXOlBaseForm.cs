/*
 * Base class for the Outlook add-in panes. Each pane shows exactly one view that fills the form:
 * either a main view, which the subclass builds through CreateMainView, or a shared disconnected
 * view. Both views are created lazily and cached, and the Show methods swap them in and out as the
 * only child control. Subclasses subscribe HandleClientSessionInitialized to the app's session
 * event. Once the form has loaded, that handler switches to the main view on the UI thread.
 * ResetViews throws the cached views away so that the next Show call builds fresh ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolterixGuiViews;
using SolterixGuiViews.Views;

namespace SelveNex
{
    public class ADXOlBaseForm : AddinExpress.OL.ADXOlForm
    {
        /// <summary>
        /// Subclasses set this after subscribing to the app's session event, so the subscription is
        /// never added twice.
        /// </summary>
        protected bool _formIsInitialized = false;
        /// <summary>
        /// Subclass Load handlers set this. Session events are ignored while it is false, and
        /// ResetViews clears it again.
        /// </summary>
        protected bool _formIsLoaded = false;

        /// <summary>
        /// Cached until ResetViews runs, so the view keeps its state while the disconnected view is
        /// swapped in and back out.
        /// </summary>
        private BaseView _mainView;
        private BaseView _disconnectedView;
        private System.ComponentModel.IContainer components;
        
        public ADXOlBaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls are cleared first so that no disposed view stays hosted. Only the main view
        /// gets OnDeactivated before disposal. The next Show call creates new instances of either
        /// view.
        /// </summary>
        public void ResetViews()
        {
            this.Controls.Clear();
            if (_mainView != null)
            {
                _mainView.OnDeactivated();
                _mainView.Dispose();
                _mainView = null;
            }

            if (_disconnectedView != null)
            {
                _disconnectedView.Dispose();
                _disconnectedView = null;
            }

            _formIsLoaded = false;
        }


        /// <summary>
        /// Clearing before adding keeps at most one child, which GetActiveView relies on. Showing a
        /// view does not activate it.
        /// </summary>
        protected void ShowMainView()
        {
            this.Controls.Clear();
            this.Controls.Add(GetMainView());
        }

        protected void ShowDisconnectedView()
        {
            this.Controls.Clear();
            this.Controls.Add(GetDisconnectedView());
        }

        /// <summary>
        /// Returns null when nothing is hosted or when the first child is not a BaseView.
        /// </summary>
        protected BaseView GetActiveView()
        {
            if (this.Controls.Count > 0)
            {
                return this.Controls[0] as BaseView;
            }

            return null;
        }

        /// <summary>
        /// Every subclass overrides this. Without an override, the first main-view show throws.
        /// </summary>
        protected virtual BaseView CreateMainView()
        {
            throw new Exception("You must override CreatetMainView()");
        }

        /// <summary>
        /// Dock is set only when the view is created. Later calls return the cached instance
        /// unchanged.
        /// </summary>
        private BaseView GetMainView()
        {
            if (_mainView == null)
            {
                _mainView = CreateMainView();
                _mainView.Dock = DockStyle.Fill;
            }

            return _mainView;
        }
        
        protected BaseView GetDisconnectedView()
        {
            if (_disconnectedView == null)
            {
                _disconnectedView = new DisconnectedView() { Dock = DockStyle.Fill };
            }

            return _disconnectedView;
        }

        /// <summary>
        /// Invoke runs the swap on the form's UI thread, and OnActivated is called here because
        /// ShowMainView alone does not call it.
        /// </summary>
        protected void HandleClientSessionInitialized(object sender, EventArgs e)
        {
            if (!_formIsLoaded)
            {
                return;
            }

            Invoke((Action)(() =>
            {
                ShowMainView();

                var view = GetActiveView();
                if (view != null)
                {
                    view.OnActivated();
                }
            }));
        }

        /// <summary>
        /// Scales each descendant's bounds and font by the factor, but not the root itself. For
        /// example, with a factor of 1.5, bounds (10, 20, 100 x 30) become (15, 30, 150 x 45) and
        /// an 8 pt font becomes 12 pt.
        /// </summary>
        protected virtual void UpdateDPI(Control root, int dpi, float dpiFactor)
        {
            foreach (Control c in root.Controls)
            {
                c.Bounds = Rectangle.Round(new RectangleF(c.Left * dpiFactor, c.Top * dpiFactor, c.Width * dpiFactor, c.Height * dpiFactor));
                if (c.Controls.Count > 0)
                {
                    UpdateDPI(c, dpi, dpiFactor);
                }

                c.Font = new System.Drawing.Font(c.Font.FontFamily, c.Font.Size * dpiFactor, c.Font.Unit);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The app outlives the pane, so a disposed pane no longer listens for the session.
                App.Instance.ClientSessionInitialized -= HandleClientSessionInitialized;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Borderless 300 x 300 form with no child controls; the views are added at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ADXOlBaseForm";
            this.Text = "ADXOlBaseForm";
        }
    }
}
