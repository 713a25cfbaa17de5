namespace Opt_Del
{
    partial class frmOptDel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.Button cmdOptimize;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdRun;
        private System.Windows.Forms.ProgressBar prgObj;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button cmdAbout;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptDel));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoBig = new System.Windows.Forms.RadioButton();
            this.rdoMed = new System.Windows.Forms.RadioButton();
            this.rdoSmall = new System.Windows.Forms.RadioButton();
            this.lblPercent = new System.Windows.Forms.Label();
            this.cmdOptimize = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblProg = new System.Windows.Forms.Label();
            this.cmdRun = new System.Windows.Forms.Button();
            this.prgObj = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.cmdAbout = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdoOri = new System.Windows.Forms.RadioButton();
            this.rdoReverse = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoBig);
            this.groupBox1.Controls.Add(this.rdoMed);
            this.groupBox1.Controls.Add(this.rdoSmall);
            this.groupBox1.Location = new System.Drawing.Point(12, 190);
            this.groupBox1.Name = StringDecoder.bt(575181532);
            this.groupBox1.Size = new System.Drawing.Size(300, 65);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = StringDecoder.bt(575182931);
            this.groupBox1.Visible = false;
            // 
            // rdoBig
            // 
            this.rdoBig.AutoSize = true;
            this.rdoBig.Location = new System.Drawing.Point(180, 28);
            this.rdoBig.Name = StringDecoder.bt(575182974);
            this.rdoBig.Size = new System.Drawing.Size(106, 17);
            this.rdoBig.TabIndex = 0;
            this.rdoBig.Text = StringDecoder.bt(575182956);
            this.rdoBig.UseVisualStyleBackColor = true;
            // 
            // rdoMed
            // 
            this.rdoMed.AutoSize = true;
            this.rdoMed.Checked = true;
            this.rdoMed.Location = new System.Drawing.Point(113, 28);
            this.rdoMed.Name = StringDecoder.bt(575182903);
            this.rdoMed.Size = new System.Drawing.Size(61, 17);
            this.rdoMed.TabIndex = 0;
            this.rdoMed.TabStop = true;
            this.rdoMed.Text = StringDecoder.bt(575182887);
            this.rdoMed.UseVisualStyleBackColor = true;
            // 
            // rdoSmall
            // 
            this.rdoSmall.AutoSize = true;
            this.rdoSmall.Location = new System.Drawing.Point(11, 28);
            this.rdoSmall.Name = StringDecoder.bt(575183322);
            this.rdoSmall.Size = new System.Drawing.Size(96, 17);
            this.rdoSmall.TabIndex = 0;
            this.rdoSmall.Text = StringDecoder.bt(575183305);
            this.rdoSmall.UseVisualStyleBackColor = true;
            // 
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Location = new System.Drawing.Point(12, 55);
            this.lblPercent.Name = StringDecoder.bt(575183342);
            this.lblPercent.Size = new System.Drawing.Size(21, 13);
            this.lblPercent.TabIndex = 12;
            this.lblPercent.Text = StringDecoder.bt(575183233);
            // 
            // cmdOptimize
            // 
            this.cmdOptimize.Font = new System.Drawing.Font(StringDecoder.bt(575181108), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cmdOptimize.Location = new System.Drawing.Point(318, 101);
            this.cmdOptimize.Name = StringDecoder.bt(575183240);
            this.cmdOptimize.Size = new System.Drawing.Size(75, 23);
            this.cmdOptimize.TabIndex = 11;
            this.cmdOptimize.Text = StringDecoder.bt(575183288);
            this.cmdOptimize.UseVisualStyleBackColor = true;
            this.cmdOptimize.Click += new System.EventHandler(this.cmdOptimize_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(240, 101);
            this.cmdClose.Name = StringDecoder.bt(575183268);
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 10;
            this.cmdClose.Text = StringDecoder.bt(575183188);
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Visible = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblProg
            // 
            this.lblProg.Font = new System.Drawing.Font(StringDecoder.bt(575181108), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblProg.Location = new System.Drawing.Point(9, 12);
            this.lblProg.Name = StringDecoder.bt(575183169);
            this.lblProg.Size = new System.Drawing.Size(110, 23);
            this.lblProg.TabIndex = 9;
            this.lblProg.Text = StringDecoder.bt(575183182);
            this.lblProg.Click += new System.EventHandler(this.lblProg_Click);
            // 
            // cmdRun
            // 
            this.cmdRun.Location = new System.Drawing.Point(93, 101);
            this.cmdRun.Name = StringDecoder.bt(575183288);
            this.cmdRun.Size = new System.Drawing.Size(75, 23);
            this.cmdRun.TabIndex = 8;
            this.cmdRun.Text = StringDecoder.bt(575183204);
            this.cmdRun.UseVisualStyleBackColor = true;
            this.cmdRun.Visible = false;
            this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // prgObj
            // 
            this.prgObj.Location = new System.Drawing.Point(12, 72);
            this.prgObj.Name = StringDecoder.bt(575183124);
            this.prgObj.Size = new System.Drawing.Size(381, 23);
            this.prgObj.TabIndex = 7;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // cmdAbout
            // 
            this.cmdAbout.Location = new System.Drawing.Point(12, 101);
            this.cmdAbout.Name = StringDecoder.bt(575183113);
            this.cmdAbout.Size = new System.Drawing.Size(75, 23);
            this.cmdAbout.TabIndex = 14;
            this.cmdAbout.Text = StringDecoder.bt(575183158);
            this.cmdAbout.UseVisualStyleBackColor = true;
            this.cmdAbout.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdoOri);
            this.groupBox2.Controls.Add(this.rdoReverse);
            this.groupBox2.Location = new System.Drawing.Point(120, 12);
            this.groupBox2.Name = StringDecoder.bt(575183145);
            this.groupBox2.Size = new System.Drawing.Size(273, 46);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = StringDecoder.bt(575183577);
            // 
            // rdoOri
            // 
            this.rdoOri.AutoSize = true;
            this.rdoOri.Checked = true;
            this.rdoOri.Location = new System.Drawing.Point(22, 19);
            this.rdoOri.Name = StringDecoder.bt(575183604);
            this.rdoOri.Size = new System.Drawing.Size(119, 17);
            this.rdoOri.TabIndex = 0;
            this.rdoOri.TabStop = true;
            this.rdoOri.Text = StringDecoder.bt(575183504);
            this.rdoOri.UseVisualStyleBackColor = true;
            // 
            // rdoReverse
            // 
            this.rdoReverse.AutoSize = true;
            this.rdoReverse.Location = new System.Drawing.Point(147, 19);
            this.rdoReverse.Name = StringDecoder.bt(575183551);
            this.rdoReverse.Size = new System.Drawing.Size(119, 17);
            this.rdoReverse.TabIndex = 0;
            this.rdoReverse.Text = StringDecoder.bt(575183451);
            this.rdoReverse.UseVisualStyleBackColor = true;
            // 
            // frmOptDel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 135);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cmdAbout);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.cmdOptimize);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.lblProg);
            this.Controls.Add(this.cmdRun);
            this.Controls.Add(this.prgObj);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringDecoder.bt(575181814))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringDecoder.bt(575183462);
            this.ShowInTaskbar = false;
            this.Text = StringDecoder.bt(575183462);
            this.Load += new System.EventHandler(this.frmOptDel_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOptDel_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
