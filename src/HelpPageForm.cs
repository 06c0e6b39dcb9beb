/*
 * Shows the program's help as rich text in a read-only box that fills a sizable tool window. The
 * RTF is loaded from the application resources right after the designer code builds the controls.
 * Pressing Escape closes the window, whether the form or the text box receives the key.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CacheCluster
{
	/// <summary>
	/// Zusammenfassung für HelpPageForm.
	/// </summary>
	public class HelpPageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox richTextBox1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
    
		public HelpPageForm()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers.
			//
			InitializeComponent();
      // Must run after InitializeComponent, which creates richTextBox1; called earlier, it would
      // reach a null field.
      LoadHelpContents();
		}

    void LoadHelpContents()
    {
      richTextBox1.Rtf = (string)Properties.Resources.ResourceManager.GetObject("CacheCluster_help");
    }

    void HelpPageForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          Close();
          break;
      }
    }

    void richTextBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        // The read-only box fills the client area and normally has focus, so Escape is caught here
        // as well as in the form's own handler.
        case Keys.Escape:
          Close();
          break;
      }
    }

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpPageForm));
      this.richTextBox1 = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // richTextBox1
      // 
      this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
      this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.richTextBox1.Location = new System.Drawing.Point(0, 0);
      this.richTextBox1.Name = "richTextBox1";
      this.richTextBox1.ReadOnly = true;
      this.richTextBox1.Size = new System.Drawing.Size(747, 560);
      this.richTextBox1.TabIndex = 0;
      this.richTextBox1.Text = "";
      this.richTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBox1_KeyDown);
      // 
      // HelpPageForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(747, 560);
      this.Controls.Add(this.richTextBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HelpPageForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "CacheCluster Help";
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpPageForm_KeyDown);
      this.ResumeLayout(false);

    }
		#endregion
	}
}
