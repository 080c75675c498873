namespace HRPhotoConvert
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkOnlyFiles = new System.Windows.Forms.CheckBox();
            this.textWebSiteName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textWebSitePath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnWebPath = new System.Windows.Forms.Button();
            this.btnDialog = new System.Windows.Forms.Button();
            this.btnTestHRConnection = new System.Windows.Forms.Button();
            this.txtAppPath = new System.Windows.Forms.TextBox();
            this.txtHRConnectionString = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDoConvert = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.txtStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkOnlyFiles);
            this.groupBox1.Controls.Add(this.textWebSiteName);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textWebSitePath);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnWebPath);
            this.groupBox1.Controls.Add(this.btnDialog);
            this.groupBox1.Controls.Add(this.btnTestHRConnection);
            this.groupBox1.Controls.Add(this.txtAppPath);
            this.groupBox1.Controls.Add(this.txtHRConnectionString);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(18, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(600, 229);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Configuration ";
            // 
            // checkOnlyFiles
            // 
            this.checkOnlyFiles.AutoSize = true;
            this.checkOnlyFiles.Location = new System.Drawing.Point(492, 187);
            this.checkOnlyFiles.Name = "checkOnlyFiles";
            this.checkOnlyFiles.Size = new System.Drawing.Size(98, 17);
            this.checkOnlyFiles.TabIndex = 8;
            this.checkOnlyFiles.Text = "Only Copy Files";
            this.checkOnlyFiles.UseVisualStyleBackColor = true;
            // 
            // textWebSiteName
            // 
            this.textWebSiteName.Location = new System.Drawing.Point(25, 184);
            this.textWebSiteName.Name = "textWebSiteName";
            this.textWebSiteName.Size = new System.Drawing.Size(446, 20);
            this.textWebSiteName.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 168);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(122, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "HR2010 WebSite Name";
            // 
            // textWebSitePath
            // 
            this.textWebSitePath.Location = new System.Drawing.Point(23, 139);
            this.textWebSitePath.Name = "textWebSitePath";
            this.textWebSitePath.Size = new System.Drawing.Size(446, 20);
            this.textWebSitePath.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(22, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(116, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "HR2010 WebSite Path";
            // 
            // btnWebPath
            // 
            this.btnWebPath.Location = new System.Drawing.Point(490, 136);
            this.btnWebPath.Name = "btnWebPath";
            this.btnWebPath.Size = new System.Drawing.Size(75, 23);
            this.btnWebPath.TabIndex = 2;
            this.btnWebPath.Text = "Browse..";
            this.btnWebPath.UseVisualStyleBackColor = true;
            this.btnWebPath.Click += new System.EventHandler(this.btnWebPath_Click);
            // 
            // btnDialog
            // 
            this.btnDialog.Location = new System.Drawing.Point(490, 89);
            this.btnDialog.Name = "btnDialog";
            this.btnDialog.Size = new System.Drawing.Size(75, 23);
            this.btnDialog.TabIndex = 2;
            this.btnDialog.Text = "Browse..";
            this.btnDialog.UseVisualStyleBackColor = true;
            this.btnDialog.Click += new System.EventHandler(this.btnDialog_Click);
            // 
            // btnTestHRConnection
            // 
            this.btnTestHRConnection.Location = new System.Drawing.Point(490, 41);
            this.btnTestHRConnection.Name = "btnTestHRConnection";
            this.btnTestHRConnection.Size = new System.Drawing.Size(75, 23);
            this.btnTestHRConnection.TabIndex = 2;
            this.btnTestHRConnection.Text = "Test";
            this.btnTestHRConnection.UseVisualStyleBackColor = true;
            this.btnTestHRConnection.Click += new System.EventHandler(this.btnTestHRConnection_Click);
            // 
            // txtAppPath
            // 
            this.txtAppPath.Location = new System.Drawing.Point(24, 91);
            this.txtAppPath.Name = "txtAppPath";
            this.txtAppPath.Size = new System.Drawing.Size(446, 20);
            this.txtAppPath.TabIndex = 1;
            // 
            // txtHRConnectionString
            // 
            this.txtHRConnectionString.Location = new System.Drawing.Point(24, 43);
            this.txtHRConnectionString.Name = "txtHRConnectionString";
            this.txtHRConnectionString.Size = new System.Drawing.Size(446, 20);
            this.txtHRConnectionString.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "TravelInfo application path";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(156, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "HR Database ConnectionString";
            // 
            // btnDoConvert
            // 
            this.btnDoConvert.Location = new System.Drawing.Point(18, 259);
            this.btnDoConvert.Name = "btnDoConvert";
            this.btnDoConvert.Size = new System.Drawing.Size(600, 51);
            this.btnDoConvert.TabIndex = 1;
            this.btnDoConvert.Text = "Do Convert";
            this.btnDoConvert.UseVisualStyleBackColor = true;
            this.btnDoConvert.Click += new System.EventHandler(this.btnDoConvert_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.txtStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 361);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(644, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(38, 17);
            this.toolStripStatusLabel1.Text = "Status";
            // 
            // txtStatus
            // 
            this.txtStatus.ForeColor = System.Drawing.SystemColors.Desktop;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(38, 17);
            this.txtStatus.Text = "Ready";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 334);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnDoConvert);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(652, 368);
            this.MinimumSize = new System.Drawing.Size(652, 368);
            this.Name = "Form1";
            this.Text = "HRPhotoConvert";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnTestHRConnection;
        private System.Windows.Forms.TextBox txtHRConnectionString;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDoConvert;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel txtStatus;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnDialog;
        private System.Windows.Forms.TextBox txtAppPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.TextBox textWebSitePath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textWebSiteName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnWebPath;
        private System.Windows.Forms.CheckBox checkOnlyFiles;
    }
}
