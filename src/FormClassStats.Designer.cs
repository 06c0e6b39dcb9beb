namespace CacheCluster
{
    partial class FormClassStats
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormClassStats));
            this.dataGridViewClassStats = new System.Windows.Forms.DataGridView();
            this.classInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewClassStats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.classInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewClassStats
            // 
            this.dataGridViewClassStats.AllowUserToAddRows = false;
            this.dataGridViewClassStats.AllowUserToDeleteRows = false;
            this.dataGridViewClassStats.AllowUserToOrderColumns = true;
            this.dataGridViewClassStats.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewClassStats.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewClassStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewClassStats.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewClassStats.MinimumSize = new System.Drawing.Size(600, 200);
            this.dataGridViewClassStats.Name = "dataGridViewClassStats";
            this.dataGridViewClassStats.ReadOnly = true;
            this.dataGridViewClassStats.Size = new System.Drawing.Size(613, 273);
            this.dataGridViewClassStats.TabIndex = 0;
            // 
            // classInfoBindingSource
            // 
            this.classInfoBindingSource.DataSource = typeof(ClassInfo);
            // 
            // FormClassStats
            // 
            this.AccessibleDescription = "Provides class statistics.";
            this.AccessibleName = "ClassStats";
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 273);
            this.Controls.Add(this.dataGridViewClassStats);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormClassStats";
            this.Text = "Telerik Data Access Cache Cluster Class Statistics";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewClassStats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.classInfoBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewClassStats;
        private System.Windows.Forms.BindingSource classInfoBindingSource;
    }
}
