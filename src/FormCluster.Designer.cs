namespace CacheCluster
{
    partial class FormCluster
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridViewNodes = new System.Windows.Forms.DataGridView();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClassStats = new System.Windows.Forms.Button();
            this.buttonChecks = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNodes)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewNodes
            // 
            this.dataGridViewNodes.AllowUserToAddRows = false;
            this.dataGridViewNodes.AllowUserToDeleteRows = false;
            this.dataGridViewNodes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewNodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewNodes.Location = new System.Drawing.Point(0, 34);
            this.dataGridViewNodes.Name = "dataGridViewNodes";
            this.dataGridViewNodes.ReadOnly = true;
            this.dataGridViewNodes.Size = new System.Drawing.Size(760, 266);
            this.dataGridViewNodes.TabIndex = 1;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonRefresh);
            this.panelButtons.Controls.Add(this.buttonClassStats);
            this.panelButtons.Controls.Add(this.buttonChecks);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(760, 34);
            this.panelButtons.TabIndex = 0;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Image = global::CacheCluster.Properties.Resources.Retry;
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(90, 26);
            this.buttonRefresh.TabIndex = 0;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonClassStats
            // 
            this.buttonClassStats.Name = "buttonClassStats";
            this.buttonClassStats.Size = new System.Drawing.Size(110, 26);
            this.buttonClassStats.TabIndex = 1;
            this.buttonClassStats.Text = "Class statistics";
            this.buttonClassStats.UseVisualStyleBackColor = true;
            this.buttonClassStats.Click += new System.EventHandler(this.buttonClassStats_Click);
            // 
            // buttonChecks
            // 
            this.buttonChecks.Image = global::CacheCluster.Properties.Resources.Run;
            this.buttonChecks.Name = "buttonChecks";
            this.buttonChecks.Size = new System.Drawing.Size(110, 26);
            this.buttonChecks.TabIndex = 2;
            this.buttonChecks.Text = "MSMQ checks";
            this.buttonChecks.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonChecks.UseVisualStyleBackColor = true;
            this.buttonChecks.Click += new System.EventHandler(this.buttonChecks_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 26);
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // FormCluster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 300);
            this.Controls.Add(this.dataGridViewNodes);
            this.Controls.Add(this.panelButtons);
            this.Icon = global::CacheCluster.Properties.Resources.OpenAccess;
            this.Name = "FormCluster";
            this.Text = "Cache Cluster Monitor";
            this.Load += new System.EventHandler(this.FormCluster_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCluster_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNodes)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewNodes;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonClassStats;
        private System.Windows.Forms.Button buttonChecks;
        private System.Windows.Forms.Button buttonHelp;
    }
}
