/*
 * Tests for the cluster monitor. SetUp points MSMQ_STANDIN_DIR at a fresh temporary folder, so
 * every queue a test creates lives there, and TearDown deletes that folder. The form tests start
 * the monitor through StartMonitor and send messages from the peer queue with Send. They then pump
 * the Windows Forms message loop through WaitFor until the form's node list shows the effect. The
 * other tests call NodeInfo status parsing, the sortable binding list, the class statistics form,
 * the MSMQ checks, the help form and the embedded-resource assembly resolver directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Messaging;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using QueueMessage = System.Messaging.Message;

namespace CacheCluster.Tests
{
    /// <summary>
    /// The monitor's jobs, run as the program joins its parts, against the MSMQ stand-in in a
    /// folder of its own for each test.
    /// </summary>
    [TestFixture]
    public class MonitorTests
    {
        /// <summary>
        /// The peer queue joins this multicast group in SetUp, which is how it picks up the status
        /// request that the monitor sends when it starts.
        /// </summary>
        const string Address = "224.0.0.9:8009";
        /// <summary>
        /// This is the path the monitor's queue is expected to have when it is started with the
        /// name "monitor".
        /// </summary>
        const string MonitorQueue = @".\PRIVATE$\monitor";
        const string PeerQueue = @".\PRIVATE$\peer";
        string root;
        /// <summary>
        /// Every message from Send carries this queue as ResponseQueue, so the monitor's row for it
        /// has Id equal to PeerQueue and Identifier "peer".
        /// </summary>
        MessageQueue peer;

        [SetUp]
        public void SetUp()
        {
            // The "N" format gives 32 hex digits with no dashes, so each test gets its own folder
            // and files from earlier runs cannot interfere.
            root = Path.Combine(Path.GetTempPath(), "msmq-test-" + Guid.NewGuid().ToString("N"));
            // This must be set before MessageQueue.Create so that the peer queue is created inside
            // root.
            Environment.SetEnvironmentVariable("MSMQ_STANDIN_DIR", root);
            peer = MessageQueue.Create(PeerQueue);
            peer.MulticastAddress = Address;
            // With a string formatter, Receive can read the string bodies that the monitor sends.
            peer.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });
        }

        [TearDown]
        public void TearDown()
        {
            // The variable is cleared before the folder is deleted, so nothing later still points
            // at a removed folder.
            Environment.SetEnvironmentVariable("MSMQ_STANDIN_DIR", null);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// With a null name only the address is passed, which the checks test relies on. The caller
        /// owns the returned form and disposes of it.
        /// </summary>
        static FormCluster StartMonitor(string queueName)
        {
            FormCluster form = new FormCluster(queueName == null ? new string[] { Address } : new string[] { Address, queueName });
            form.Show();
            return form;
        }

        /// <summary>
        /// Sends as a participant does: its own queue as ResponseQueue, its kind as Label.
        /// </summary>
        void Send(string path, string label, string body)
        {
            using (MessageQueue queue = new MessageQueue(path))
            {
                queue.Send(new QueueMessage(body) { Label = label, ResponseQueue = peer });
            }
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 seconds. DoEvents lets the form's handlers run on this
        /// thread between checks. If the condition is already true on the first call, the method
        /// returns at once; otherwise Assert.Less fails the test once the deadline passes.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.Less(DateTime.Now, end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// After the first row meets the condition, the test also asserts that there is exactly one
        /// row, so repeated messages from one sender must merge into one row.
        /// </summary>
        static NodeInfo WaitForRow(FormCluster form, Func<NodeInfo, bool> condition)
        {
            WaitFor(() => form.nodes.Count > 0 && condition(form.nodes[0]));
            Assert.AreEqual(1, form.nodes.Count);
            return form.nodes[0];
        }

        [Test]
        public void StartListensOnItsQueueAndAsksForStatus()
        {
            using (FormCluster form = StartMonitor("monitor"))
            {
                Assert.IsTrue(MessageQueue.Exists(MonitorQueue));
                // Receive throws if nothing arrives within 5 seconds.
                QueueMessage request = peer.Receive(new TimeSpan(0, 0, 5));
                Assert.AreEqual(FormCluster.StatusRequestLabel, request.Label);
                Assert.AreEqual(MonitorQueue, request.ResponseQueue.Path);
                form.Close();
            }
            Assert.IsFalse(MessageQueue.Exists(MonitorQueue), "the queue it created is deleted on close");
        }

        [Test]
        public void StatusReplyBecomesOneRow()
        {
            using (FormCluster form = StartMonitor("monitor"))
            {
                // A status body holds comma-separated name=value pairs, then ';', then class
                // counts. The two messages differ only in PingR, so waiting for Ping == 6 proves
                // that the second one was applied to the same row.
                Send(MonitorQueue, FormCluster.StatusLabel, "MachineName=box,ProcessId=42,MsgS=3,MsgR=4,PingR=5,Admin=True,Duration=6,Entry=0.5;Customer=2,Order=1");
                Send(MonitorQueue, FormCluster.StatusLabel, "MachineName=box,ProcessId=42,MsgS=3,MsgR=4,PingR=6,Admin=True,Duration=6,Entry=0.5;Customer=2,Order=1");
                NodeInfo node = WaitForRow(form, n => n.Ping == 6);
                Assert.AreEqual(PeerQueue, node.Id);
                Assert.AreEqual("peer", node.Identifier);
                Assert.AreEqual("box", node.Machine);
                Assert.AreEqual("42", node.PID);
                // Admin=True shows as "A", and Duration=6 becomes Delay 6.0.
                Assert.AreEqual("A", node.Admin);
                Assert.AreEqual(3, node.Send);
                Assert.AreEqual(4, node.Recv);
                Assert.AreEqual(6.0, node.Delay);
                Assert.AreEqual(0.5, node.CacheEntry);
                Assert.AreEqual("R", node.State);
                Assert.AreEqual(1, node.Numbers["Order"]);
                form.Close();
            }
        }

        [Test]
        public void EachEvictionRaisesSend()
        {
            using (FormCluster form = StartMonitor("monitor"))
            {
                // The message goes to the multicast address, not to the monitor's queue. Two
                // evictions from the same sender raise Send to 2.
                Send("formatname:multicast=" + Address, FormCluster.EvictionLabel, "Customer 1");
                Send("formatname:multicast=" + Address, FormCluster.EvictionLabel, "Customer 2");
                WaitForRow(form, n => n.Send == 2);
                form.Close();
            }
        }

        [Test]
        public void ClosingMessageTurnsStateToC()
        {
            using (FormCluster form = StartMonitor("monitor"))
            {
                // A closing message with an empty body is enough to change the row's State.
                Send("formatname:multicast=" + Address, FormCluster.ClosingLabel, "");
                WaitForRow(form, n => n.State == "C");
                form.Close();
            }
        }

        /// <summary>
        /// Builds a node whose status carries only MsgS, passing the node's own Id as the sender.
        /// The numbers may be null.
        /// </summary>
        static NodeInfo Node(string name, int send, Dictionary<string, int> numbers)
        {
            NodeInfo node = new NodeInfo(@".\PRIVATE$\" + name);
            node.UpdateStatus(node.Id, "MsgS=" + send, numbers);
            return node;
        }

        [Test]
        public void HeaderSortOrdersAscendingThenDescending()
        {
            // The starting order 2, 10, 9 is neither ascending nor descending, so each sort must
            // really reorder the list.
            SortableBindingList<NodeInfo> list = new SortableBindingList<NodeInfo>(new List<NodeInfo> { Node("b", 2, null), Node("a", 10, null), Node("c", 9, null) });
            using (Form form = new Form())
            {
                DataGridView grid = new DataGridView();
                form.Controls.Add(grid);
                grid.DataSource = list;
                form.Show();
                grid.Sort(grid.Columns["Send"], ListSortDirection.Ascending);
                // The assertion reads the bound list itself, so the grid's sort has to reorder the
                // underlying list.
                Assert.AreEqual(new int[] { 2, 9, 10 }, new int[] { list[0].Send, list[1].Send, list[2].Send });
                grid.Sort(grid.Columns["Send"], ListSortDirection.Descending);
                Assert.AreEqual(new int[] { 10, 9, 2 }, new int[] { list[0].Send, list[1].Send, list[2].Send });
            }
        }

        [Test]
        public void ClassStatisticsShowTotalsAndOneColumnPerParticipant()
        {
            // The counts add up to Customer 5+2=7, Order 3 and Product 7. The node "silent" has no
            // class counts at all.
            List<NodeInfo> nodes = new List<NodeInfo> {
                Node("one", 0, new Dictionary<string, int> { { "Customer", 5 }, { "Order", 3 } }),
                Node("two", 0, new Dictionary<string, int> { { "Customer", 2 }, { "Product", 7 } }),
                new NodeInfo(@".\PRIVATE$\silent") };
            using (FormClassStats form = new FormClassStats(nodes))
            {
                form.Show();
                DataGridView grid = (DataGridView)form.Controls[0];
                Assert.AreEqual(new string[] { "Class Name", "Entire Cluster", "one", "two" },
                    new string[] { grid.Columns[0].HeaderText, grid.Columns[1].HeaderText, grid.Columns[2].HeaderText, grid.Columns[3].HeaderText });
                Assert.AreEqual(4, grid.ColumnCount, "a participant without class counts gets no column");
                grid.Sort(grid.Columns[0], ListSortDirection.Ascending);
                // A class that a participant lacks shows 0 (Order for "two", Product for "one").
                // The All Classes row holds each participant's total: 5+3=8 and 2+7=9. Its leading
                // space puts it ahead of the class names in the ascending sort.
                string[] expected = { " All Classes|-1|8|9", "Customer|7|5|2", "Order|3|3|0", "Product|7|0|7" };
                for (int i = 0; i < expected.Length; i++)
                {
                    DataGridViewCellCollection c = grid.Rows[i].Cells;
                    Assert.AreEqual(expected[i], string.Join("|", new object[] { c[0].Value, c[1].Value, c[2].Value, c[3].Value }));
                }
            }
        }

        [Test]
        public void MsmqChecksPassWhileTheMonitorListens()
        {
            List<string> details = new List<string>();
            string text = null;
            // This path is read before the monitor starts, so it can later confirm that the checks
            // left the monitor's queue in place.
            string path = new MSMQChecks(null, Address).LocalPath;
            bool kept = false;
            using (FormCluster form = StartMonitor(null))
            using (Timer timer = new Timer())
            {
                // The results are collected in the Tick handler rather than after the click, so
                // the timer must be started before the click.
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        DataGridView grid = open is CheckResultsForm ? (DataGridView)open.Controls.Find("dataGridView1", true)[0] : null;
                        // Forms other than CheckResultsForm are skipped, and so is a results form
                        // whose last row has no Tag yet. A Tag on the last row marks the run as
                        // finished.
                        if (grid == null || grid.Rows[grid.RowCount - 1].Tag == null)
                            continue;
                        foreach (DataGridViewRow row in grid.Rows)
                            details.Add((string)row.Cells["Details"].Value);
                        text = open.Controls.Find("textBoxCheckResults", true)[0].Text;
                        // The queue is checked while the results form is still open, before it is
                        // closed.
                        kept = MessageQueue.Exists(path);
                        open.Close();
                        return;
                    }
                };
                timer.Start();
                ((Button)form.Controls.Find("buttonChecks", true)[0]).PerformClick();
                Assert.IsTrue(MessageQueue.Exists(path), "listening again after the checks");
                form.Close();
            }
            details.RemoveAt(3); // the network interfaces depend on the machine
            // Six detail rows are expected: five "Passed" entries plus the one removed above.
            Assert.AreEqual(new string[] { "Passed", "Passed", "Passed", "Passed", "Passed" }, details.ToArray());
            Assert.IsTrue(kept, "the checks leave the monitor's own queue in place");
            StringAssert.StartsWith("Test results for Check the CanRead property of a MessageQueue object:", text);
        }

        [Test]
        public void ChecksFailWithTheReasonWhenQueuesCannotBeWritten()
        {
            string file = Path.Combine(root, "file");
            File.WriteAllText(file, "");
            // A folder under an ordinary file cannot be created, so the checks cannot create or
            // use queues there. The result then carries one exception and a message explaining the
            // setup.
            Environment.SetEnvironmentVariable("MSMQ_STANDIN_DIR", Path.Combine(file, "msmq"));
            CheckResult result = new MSMQChecks(null, Address).CanSendAndReceiveMessage();
            Assert.IsFalse(result.Successful);
            Assert.AreEqual(1, result.Exceptions.Count);
            StringAssert.Contains("not set up well", result.Message);
        }

        [Test]
        public void HelpShowsTheHelpText()
        {
            using (HelpPageForm form = new HelpPageForm())
            {
                StringAssert.Contains("Class statistics", form.Controls[0].Text);
            }
        }

        [Test]
        public void ResolverPassesOnWhatItDoesNotEmbed()
        {
            // The resolver is found by name, and its methods are called through reflection.
            // CurrentDomain_AssemblyResolve is looked up as non-public and static.
            Type resolver = Array.Find(typeof(NodeInfo).Assembly.GetTypes(), t => t.Name == "AssemblyResolveFromEmbeddedResource");
            resolver.GetMethod("RegisterAssemblyLoader").Invoke(null, new object[] { "CacheCluster.embeddedresources" });
            try
            {
                MethodInfo resolve = resolver.GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
                // Both names give null: the first is listed but has no resource, and the second is
                // not listed.
                Assert.IsNull(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Laan.SQL.Parser, Version=1.0.0.0, Culture=neutral, PublicKeyToken=38381f803377176d") }), "listed, but no resource");
                Assert.IsNull(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Other, Version=1.0.0.0") }), "not listed");
            }
            finally
            {
                // Deregistering in finally keeps the handler from staying registered for later
                // tests.
                resolver.GetMethod("DeregisterAssemblyLoader").Invoke(null, null);
            }
        }

        [Test]
        public void StatusPairsFollowTheirRules()
        {
            NodeInfo node = new NodeInfo(PeerQueue);
            // Lower-case "true" gives "N". "x" parses as 0. "7=8" is skipped, so Recv stays 0. The
            // single count gives SumNumbers 1.
            node.UpdateStatus(PeerQueue, "Admin=true,MsgS=x,MsgR=7=8,PingR=2", new Dictionary<string, int> { { "A", 1 } });
            Assert.AreEqual("N", node.Admin, "only True is admin");
            Assert.AreEqual(0, node.Send, "bad integers give 0");
            Assert.AreEqual(0, node.Recv, "a pair with two '=' is skipped");
            Assert.AreEqual(1, node.SumNumbers);
            node.UpdateStatus(PeerQueue, "PingR=3", new Dictionary<string, int> { { "A", 4 }, { "B", 5 } });
            // The second update replaces the counts, giving 4+5=9 rather than 10.
            Assert.AreEqual(9, node.SumNumbers, "the total is summed again after an update");
            // This overload passes no counts. Pairs are applied in order, so PingR=4 takes effect
            // before Entry=x throws.
            Assert.Throws<FormatException>(() => node.UpdateStatus(PeerQueue, "PingR=4,Entry=x"));
            Assert.AreEqual(4, node.Ping, "pairs before a bad Entry stay applied");
        }
    }
}
