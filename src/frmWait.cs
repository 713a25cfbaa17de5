/*
 * A fixed dialog saying the product is not activated and how often it has run; OK or Enter closes
 * it.
 */
using System;
using System.Windows.Forms;

namespace Opt_Del
{
    /// <summary>
    /// Reminder shown after a run when the product is not activated.
    /// </summary>
    public class frmWait : Form
    {
        private Label lblMessage;
        private Button cmdOK;

        public frmWait(int intUses)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the label.
            lblMessage.Text = String.Format("{0} is not activated. It has been run {1} times.", AppInfo.ProductTitle, intUses);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(260, 40);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(104, 60);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // frmWait
            // 
            this.AcceptButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(284, 95);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWait";
            this.ShowInTaskbar = false;
            this.Text = AppInfo.ProductTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
