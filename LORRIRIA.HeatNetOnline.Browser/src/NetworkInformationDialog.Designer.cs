namespace LORRIRIA.HeatNetOnline.Browser
{
    partial class NetworkInformationDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkInformationDialog));
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_refreshButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // m_treeView
            // 
            this.m_treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_treeView.Location = new System.Drawing.Point(17, 16);
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.Size = new System.Drawing.Size(460, 299);
            this.m_treeView.TabIndex = 4;
            this.m_treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeView_BeforeSelect);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(402, 330);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 3;
            this.m_okButton.Text = "&OK";
            this.m_okButton.Click += new System.EventHandler(this.OnOkButton_Click);
            // 
            // m_refreshButton
            // 
            this.m_refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_refreshButton.Location = new System.Drawing.Point(17, 333);
            this.m_refreshButton.Name = "m_refreshButton";
            this.m_refreshButton.Size = new System.Drawing.Size(75, 23);
            this.m_refreshButton.TabIndex = 5;
            this.m_refreshButton.Text = "&Refresh";
            this.m_refreshButton.Click += new System.EventHandler(this.OnRefreshButton_Click);
            // 
            // NetworkInformationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 368);
            this.Controls.Add(this.m_refreshButton);
            this.Controls.Add(this.m_treeView);
            this.Controls.Add(this.m_okButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NetworkInformationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Computer Network Information";
            this.Load += new System.EventHandler(this.OnNetworkInformationDialog_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView m_treeView;
        private DevExpress.XtraEditors.SimpleButton m_okButton;
        private DevExpress.XtraEditors.SimpleButton m_refreshButton;
    }
}
