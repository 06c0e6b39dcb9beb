namespace CacheCluster
{
    partial class CheckResultsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckResultsForm));
            this.textBoxCheckResults = new System.Windows.Forms.TextBox();
            this.buttonReRun = new System.Windows.Forms.Button();
            this.imageListAllImages = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Status = new System.Windows.Forms.DataGridViewImageColumn();
            this.Check = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Details = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonCopy2Clipboard = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxCheckResults
            // 
            this.textBoxCheckResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxCheckResults.Location = new System.Drawing.Point(0, 0);
            this.textBoxCheckResults.Multiline = true;
            this.textBoxCheckResults.Name = "textBoxCheckResults";
            this.textBoxCheckResults.ReadOnly = true;
            this.textBoxCheckResults.Size = new System.Drawing.Size(543, 196);
            this.textBoxCheckResults.TabIndex = 0;
            // 
            // buttonReRun
            // 
            this.buttonReRun.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonReRun.ImageIndex = 3;
            this.buttonReRun.ImageList = this.imageListAllImages;
            this.buttonReRun.Location = new System.Drawing.Point(45, 3);
            this.buttonReRun.Name = "buttonReRun";
            this.buttonReRun.Size = new System.Drawing.Size(33, 24);
            this.buttonReRun.TabIndex = 1;
            this.toolTip1.SetToolTip(this.buttonReRun, "Execute the tests again");
            this.buttonReRun.UseVisualStyleBackColor = true;
            this.buttonReRun.Click += new System.EventHandler(this.buttonReRun_Click);
            this.buttonReRun.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonReRun_KeyDown);
            // 
            // imageListAllImages
            // 
            this.imageListAllImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAllImages.ImageStream")));
            this.imageListAllImages.TransparentColor = System.Drawing.Color.Magenta;
            this.imageListAllImages.Images.SetKeyName(0, "Copy.bmp");
            this.imageListAllImages.Images.SetKeyName(1, "Critical.bmp");
            this.imageListAllImages.Images.SetKeyName(2, "OK.bmp");
            this.imageListAllImages.Images.SetKeyName(3, "Retry.bmp");
            this.imageListAllImages.Images.SetKeyName(4, "Run.bmp");
            this.imageListAllImages.Images.SetKeyName(5, "clipboard.bmp");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 43);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textBoxCheckResults);
            this.splitContainer1.Size = new System.Drawing.Size(543, 365);
            this.splitContainer1.SplitterDistance = 165;
            this.splitContainer1.TabIndex = 2;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Status,
            this.Check,
            this.Details});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(543, 165);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Status.Width = 50;
            // 
            // Check
            // 
            this.Check.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Check.HeaderText = "Check";
            this.Check.Name = "Check";
            this.Check.ReadOnly = true;
            // 
            // Details
            // 
            this.Details.HeaderText = "Details";
            this.Details.Name = "Details";
            this.Details.ReadOnly = true;
            this.Details.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Details.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonCopy2Clipboard
            // 
            this.buttonCopy2Clipboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCopy2Clipboard.ImageIndex = 5;
            this.buttonCopy2Clipboard.ImageList = this.imageListAllImages;
            this.buttonCopy2Clipboard.Location = new System.Drawing.Point(9, 3);
            this.buttonCopy2Clipboard.Name = "buttonCopy2Clipboard";
            this.buttonCopy2Clipboard.Size = new System.Drawing.Size(30, 24);
            this.buttonCopy2Clipboard.TabIndex = 0;
            this.toolTip1.SetToolTip(this.buttonCopy2Clipboard, "Copy all result messages to the clipboard");
            this.buttonCopy2Clipboard.UseVisualStyleBackColor = true;
            this.buttonCopy2Clipboard.Click += new System.EventHandler(this.buttonCopy2Clipboard_Click);
            this.buttonCopy2Clipboard.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonCopy2Clipboard_KeyDown);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(549, 411);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCopy2Clipboard);
            this.panel1.Controls.Add(this.buttonReRun);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(543, 34);
            this.panel1.TabIndex = 3;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 3000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Help";
            // 
            // CheckResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(549, 411);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CheckResultsForm";
            this.Text = "Check MSMQ ";
            this.Shown += new System.EventHandler(this.CheckResultsForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckResultsForm_KeyDown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxCheckResults;
        private System.Windows.Forms.Button buttonReRun;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonCopy2Clipboard;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewImageColumn Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn Check;
        private System.Windows.Forms.DataGridViewTextBoxColumn Details;
        private System.Windows.Forms.ImageList imageListAllImages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTip1;


    }
}
