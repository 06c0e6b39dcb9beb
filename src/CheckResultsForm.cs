/*
 * Runs a fixed list of diagnostic checks on an MSMQChecks instance and shows each one as a grid
 * row with a status icon and a Passed/Failed label, plus the full text of the selected row's
 * result. Each row keeps the name of its check method in the Check cell's Tag. ExecuteChecks looks
 * that method up by reflection, calls it, and stores the returned CheckResult in the row's Tag.
 * The selection handler and the clipboard button read only those row Tags. Checks run once when
 * the form is first shown and again from the re-run button, and Escape closes the form from any
 * focused control.
 */
namespace CacheCluster
{
    using System;
    using System.Windows.Forms;

    public partial class CheckResultsForm : Form
    {
        /// <summary>
        /// Created only by the two-argument constructor. Under the designer constructor it stays
        /// null and the grid stays empty.
        /// </summary>
        private MSMQChecks checks;
        /// <summary>
        /// for designer only
        /// </summary>
        public CheckResultsForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The grid rows are built before checks is created, which is safe because nothing runs a
        /// check until the form's Shown event.
        /// </summary>
        public CheckResultsForm(string localPath, string multicastAddress)
        {
            InitializeComponent();
            InitializeGrid();
            checks = new MSMQChecks(localPath, multicastAddress);
        }

        /// <summary>
        /// The second argument of each row must match a public parameterless method name on
        /// MSMQChecks exactly, because ExecuteChecks finds it with GetMethod by that string.
        /// </summary>
        void InitializeGrid()
        {
            AddGridItem("Check the CanRead property of a MessageQueue object", "CheckBasicMessageSending");
            AddGridItem("Send and Receive a message", "CanSendAndReceiveMessage");
            AddGridItem("Send and Receive a message in different queues", "CanSendAndReceiveMessageInDifferentQueues");
            AddGridItem("Check network interfaces", "CountAvailableNics");
            AddGridItem("Send and Receive a message in a thread", "CanSendAndReceiveInThread");
            AddGridItem("Receive a message in a thread", "CanReceiveInThread");
        }

        void AddGridItem(string checkText, string methodToExecute)
        {
            // With AllowUserToAddRows off there is no trailing new-row placeholder, so the row
            // just added is always the last one.
            this.dataGridView1.Rows.Add();
            int newRowIndex = dataGridView1.Rows.Count - 1;
            dataGridView1.Rows[newRowIndex].Cells["Status"].Value = imageListAllImages.Images["Run.bmp"];
            dataGridView1.Rows[newRowIndex].Cells["Check"].Value = checkText;
            // The method name goes in Tag rather than Value, so the cell shows the readable text
            // while ExecuteChecks still gets the name to invoke.
            dataGridView1.Rows[newRowIndex].Cells["Check"].Tag = methodToExecute;
            dataGridView1.Rows[newRowIndex].Cells["Details"].Value = "...";
        }

        /// <summary>
        /// Checks run one after another on the UI thread, so the form stays unresponsive until the
        /// last one returns.
        /// </summary>
        void ExecuteChecks()
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                row.Cells["Details"].Value = "Executing...";
                row.Cells["Status"].Value = imageListAllImages.Images["Run.bmp"];

                // GetMethod returns null for an unknown name, and Invoke then throws. An exception
                // thrown inside a check comes out wrapped in TargetInvocationException and fails
                // that row; the rows after it still run.
                System.Reflection.MethodInfo method = typeof(MSMQChecks).GetMethod(row.Cells["Check"].Tag.ToString());
                
                CheckResult result;
                try
                {
                    // With null as the argument list, the target must take no parameters and must
                    // return a CheckResult, or the cast throws an InvalidCastException that this
                    // catch does not handle.
                    result = (CheckResult)method.Invoke(checks, null);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    result = new CheckResult();
                    result.Exceptions.Add(ex.InnerException);
                }
                
                // This copies the grid text onto the result, so the clipboard and detail text name
                // the check as the user sees it, not by its method name.
                result.ExternalCheckName = row.Cells["Check"].Value.ToString();

                // Storing the result here is what makes the row show up in the detail box and in
                // the clipboard text.
                row.Tag = result;
                row.Cells["Status"].Value = result.Successful ? imageListAllImages.Images["OK.bmp"] : imageListAllImages.Images["Critical.bmp"];
                row.Cells["Details"].Value = result.Successful ? "Passed" : "Failed";
                dataGridView1.Invalidate();
            }
            // This runs after every row is done, so the detail box shows the first check's result
            // at the end of each run.
            SelectFirstGridRow();
        }

        /// <summary>
        /// For example, name "Send and Receive a message", Message "OK" and one exception "Timeout"
        /// give a header line, a blank line, "OK", a blank line, a row of asterisks, then "
        /// Exception occured while executing this test: Timeout ".
        /// </summary>
        string PrepareResultMessage(CheckResult inResult)
        {
            string newLine = "\r\n";
            string msg = string.Format("Test results for {0}: {1}{1}", inResult.ExternalCheckName, newLine);
            msg += inResult.Message;
            foreach (Exception ex in inResult.Exceptions)
            {
                msg += string.Format("{0}{0}***********************************************", newLine);
                msg += string.Format("{0} Exception occured while executing this test: {1} {0}", newLine, ex.Message);
            }
            return msg;
        }


        #region UI Eventhandlers
        /// <summary>
        /// The Details cells are reset before the run. Only this path catches exceptions from
        /// outside the checks, and the run started from Shown does not.
        /// </summary>
        private void buttonReRun_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    row.Cells["Details"].Value = "...";
                }
                ExecuteChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rows that have no stored result leave the text box as it was instead of clearing it.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            if (((DataGridView)sender).CurrentRow != null)
            {
                DataGridViewRow row = ((DataGridView)sender).CurrentRow;
                if (row.Tag != null)
                {
                    textBoxCheckResults.Text = PrepareResultMessage((CheckResult)row.Tag);
                }
            }
        }

        private void CheckResultsForm_Shown(object sender, EventArgs e)
        {
            ExecuteChecks();
        }

        private void buttonCopy2Clipboard_Click(object sender, EventArgs e)
        {
            // A row whose check has not finished has a null Tag and is left out.
            string clipText = "";
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                if (row.Tag == null)
                    continue;
                clipText += "****************************************\r\n";
                clipText += PrepareResultMessage((CheckResult)row.Tag);
            }
            // Passing true asks the clipboard to keep the text after this application exits.
            Clipboard.SetDataObject(clipText, true);
        }

        /// <summary>
        /// The form's own KeyDown does not see keys while a child control has focus, because
        /// KeyPreview is left at its default of false. So each focusable control below repeats the
        /// same Escape handling.
        /// </summary>
        private void CheckResultsForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.Close();
                    break;
            }
        }
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.Close();
                    break;
            }
        }
        private void buttonCopy2Clipboard_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.Close();
                    break;
            }
        }
        private void buttonReRun_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.Close();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// This assumes the grid has at least one row. It calls the selection handler directly with
        /// null event args, so the text box is filled even when selecting the cell raises no
        /// SelectionChanged.
        /// </summary>
        void SelectFirstGridRow()
        {
            dataGridView1.Rows[0].Cells[0].Selected = true;
            dataGridView1_SelectionChanged(this.dataGridView1, null);
            this.dataGridView1.Invalidate();
        }

      
    }
}
