/*
 * Draws a 534 by 1 pixel dark divider line between settings panels, with no behaviour beyond its
 * designer-set colour and size.
 */
using System.Drawing;

namespace DVProjectAssistant.SettingsPanels
{
    public class UcSetSeparator : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        public UcSetSeparator()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UcSetSeparator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlDarkDark;
            this.Name = "UcSetSeparator";
            this.Size = new Size(534, 1);
            this.ResumeLayout(false);
        }
    }
}
