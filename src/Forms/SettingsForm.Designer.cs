using System.Drawing;
namespace SelveNex.Forms
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private AddinExpress.ToolbarControls.ADXWordControlAdapter adxWordControlAdapter1;
        private System.Windows.Forms.GroupBox windowPositionGroupBox;
        private System.Windows.Forms.CheckBox followOutlookCheckBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelOffsetX;
        private System.Windows.Forms.NumericUpDown numOffsetTop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numOffsetRight;
        private System.Windows.Forms.GroupBox offsetGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numOffsetBottom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numOffsetLeft;
        private System.Windows.Forms.CheckBox setWindowsPositionCheckBox;
        private System.Windows.Forms.LinkLabel getOffsetsLinkLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.adxWordControlAdapter1 = new AddinExpress.ToolbarControls.ADXWordControlAdapter(this.components);
            this.windowPositionGroupBox = new System.Windows.Forms.GroupBox();
            this.setWindowsPositionCheckBox = new System.Windows.Forms.CheckBox();
            this.offsetGroupBox = new System.Windows.Forms.GroupBox();
            this.getOffsetsLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numOffsetBottom = new System.Windows.Forms.NumericUpDown();
            this.labelOffsetX = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numOffsetRight = new System.Windows.Forms.NumericUpDown();
            this.numOffsetLeft = new System.Windows.Forms.NumericUpDown();
            this.numOffsetTop = new System.Windows.Forms.NumericUpDown();
            this.followOutlookCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.windowPositionGroupBox.SuspendLayout();
            this.offsetGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetTop)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // windowPositionGroupBox
            // 
            resources.ApplyResources(this.windowPositionGroupBox, "windowPositionGroupBox");
            this.windowPositionGroupBox.Controls.Add(this.setWindowsPositionCheckBox);
            this.windowPositionGroupBox.Controls.Add(this.offsetGroupBox);
            this.windowPositionGroupBox.Controls.Add(this.followOutlookCheckBox);
            this.windowPositionGroupBox.Name = "windowPositionGroupBox";
            this.windowPositionGroupBox.TabStop = false;
            // 
            // setWindowsPositionCheckBox
            // 
            resources.ApplyResources(this.setWindowsPositionCheckBox, "setWindowsPositionCheckBox");
            this.setWindowsPositionCheckBox.Name = "setWindowsPositionCheckBox";
            this.setWindowsPositionCheckBox.UseVisualStyleBackColor = true;
            this.setWindowsPositionCheckBox.CheckedChanged += new System.EventHandler(this.setWindowsPositionCheckBox_CheckedChanged);
            // 
            // offsetGroupBox
            // 
            resources.ApplyResources(this.offsetGroupBox, "offsetGroupBox");
            this.offsetGroupBox.Controls.Add(this.getOffsetsLinkLabel);
            this.offsetGroupBox.Controls.Add(this.label1);
            this.offsetGroupBox.Controls.Add(this.label2);
            this.offsetGroupBox.Controls.Add(this.numOffsetBottom);
            this.offsetGroupBox.Controls.Add(this.labelOffsetX);
            this.offsetGroupBox.Controls.Add(this.label3);
            this.offsetGroupBox.Controls.Add(this.numOffsetRight);
            this.offsetGroupBox.Controls.Add(this.numOffsetLeft);
            this.offsetGroupBox.Controls.Add(this.numOffsetTop);
            this.offsetGroupBox.Name = "offsetGroupBox";
            this.offsetGroupBox.TabStop = false;
            // 
            // getOffsetsLinkLabel
            // 
            resources.ApplyResources(this.getOffsetsLinkLabel, "getOffsetsLinkLabel");
            this.getOffsetsLinkLabel.ActiveLinkColor = Color.Blue;
            this.getOffsetsLinkLabel.Name = "getOffsetsLinkLabel";
            this.getOffsetsLinkLabel.TabStop = true;
            this.getOffsetsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.getOffsetsLinkLabel_LinkClicked);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numOffsetBottom
            // 
            resources.ApplyResources(this.numOffsetBottom, "numOffsetBottom");
            this.numOffsetBottom.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numOffsetBottom.Minimum = new decimal(new int[] { 99999, 0, 0, -2147483648 });
            this.numOffsetBottom.Name = "numOffsetBottom";
            // 
            // labelOffsetX
            // 
            resources.ApplyResources(this.labelOffsetX, "labelOffsetX");
            this.labelOffsetX.Name = "labelOffsetX";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numOffsetRight
            // 
            resources.ApplyResources(this.numOffsetRight, "numOffsetRight");
            this.numOffsetRight.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numOffsetRight.Minimum = new decimal(new int[] { 99999, 0, 0, -2147483648 });
            this.numOffsetRight.Name = "numOffsetRight";
            // 
            // numOffsetLeft
            // 
            resources.ApplyResources(this.numOffsetLeft, "numOffsetLeft");
            this.numOffsetLeft.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numOffsetLeft.Minimum = new decimal(new int[] { 99999, 0, 0, -2147483648 });
            this.numOffsetLeft.Name = "numOffsetLeft";
            // 
            // numOffsetTop
            // 
            resources.ApplyResources(this.numOffsetTop, "numOffsetTop");
            this.numOffsetTop.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numOffsetTop.Minimum = new decimal(new int[] { 99999, 0, 0, -2147483648 });
            this.numOffsetTop.Name = "numOffsetTop";
            // 
            // followOutlookCheckBox
            // 
            resources.ApplyResources(this.followOutlookCheckBox, "followOutlookCheckBox");
            this.followOutlookCheckBox.Name = "followOutlookCheckBox";
            this.followOutlookCheckBox.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.Controls.Add(this.windowPositionGroupBox);
            this.panel1.Name = "panel1";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.windowPositionGroupBox.ResumeLayout(false);
            this.windowPositionGroupBox.PerformLayout();
            this.offsetGroupBox.ResumeLayout(false);
            this.offsetGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetTop)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
