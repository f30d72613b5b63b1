namespace TPhotoRipper
{
    partial class FormMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboPlugIn = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textURL = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textDestFolder = new System.Windows.Forms.TextBox();
            this.buttonRip = new System.Windows.Forms.Button();
            this.listDownload = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.buttonClearFailed = new System.Windows.Forms.Button();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Plug-In";
            // 
            // comboPlugIn
            // 
            this.comboPlugIn.DisplayMember = "PlugInName";
            this.comboPlugIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlugIn.Location = new System.Drawing.Point(90, 12);
            this.comboPlugIn.Name = "comboPlugIn";
            this.comboPlugIn.Size = new System.Drawing.Size(200, 20);
            this.comboPlugIn.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Gallery URL";
            // 
            // textURL
            // 
            this.textURL.Location = new System.Drawing.Point(90, 39);
            this.textURL.Name = "textURL";
            this.textURL.Size = new System.Drawing.Size(574, 19);
            this.textURL.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Save to";
            // 
            // textDestFolder
            // 
            this.textDestFolder.Location = new System.Drawing.Point(90, 64);
            this.textDestFolder.Name = "textDestFolder";
            this.textDestFolder.Size = new System.Drawing.Size(574, 19);
            this.textDestFolder.TabIndex = 5;
            // 
            // buttonRip
            // 
            this.buttonRip.Location = new System.Drawing.Point(670, 37);
            this.buttonRip.Name = "buttonRip";
            this.buttonRip.Size = new System.Drawing.Size(80, 23);
            this.buttonRip.TabIndex = 6;
            this.buttonRip.Text = "&Rip";
            this.buttonRip.UseVisualStyleBackColor = true;
            this.buttonRip.Click += new System.EventHandler(this.buttonRip_Click);
            // 
            // listDownload
            // 
            this.listDownload.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listDownload.FullRowSelect = true;
            this.listDownload.GridLines = true;
            this.listDownload.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listDownload.Location = new System.Drawing.Point(12, 92);
            this.listDownload.Name = "listDownload";
            this.listDownload.Size = new System.Drawing.Size(738, 300);
            this.listDownload.TabIndex = 7;
            this.listDownload.UseCompatibleStateImageBehavior = false;
            this.listDownload.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Status";
            this.columnHeader1.Width = 50;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Source";
            this.columnHeader2.Width = 250;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Destination";
            this.columnHeader3.Width = 200;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Progress";
            this.columnHeader4.Width = 60;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Remain";
            this.columnHeader5.Width = 50;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Message";
            this.columnHeader6.Width = 124;
            // 
            // buttonClearFailed
            // 
            this.buttonClearFailed.Location = new System.Drawing.Point(12, 400);
            this.buttonClearFailed.Name = "buttonClearFailed";
            this.buttonClearFailed.Size = new System.Drawing.Size(100, 23);
            this.buttonClearFailed.TabIndex = 8;
            this.buttonClearFailed.Text = "&Clear failed";
            this.buttonClearFailed.UseVisualStyleBackColor = true;
            this.buttonClearFailed.Click += new System.EventHandler(this.buttonClearFailed_Click);
            // 
            // buttonAbout
            // 
            this.buttonAbout.Location = new System.Drawing.Point(650, 400);
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(100, 23);
            this.buttonAbout.TabIndex = 9;
            this.buttonAbout.Text = "&About";
            this.buttonAbout.UseVisualStyleBackColor = true;
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // FormMain
            // 
            this.AcceptButton = this.buttonRip;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 435);
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.buttonClearFailed);
            this.Controls.Add(this.listDownload);
            this.Controls.Add(this.buttonRip);
            this.Controls.Add(this.textDestFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textURL);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboPlugIn);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TPhotoRipper";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboPlugIn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textURL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textDestFolder;
        private System.Windows.Forms.Button buttonRip;
        private System.Windows.Forms.ListView listDownload;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button buttonClearFailed;
        private System.Windows.Forms.Button buttonAbout;
    }
}
