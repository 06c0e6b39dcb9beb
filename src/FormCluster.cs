namespace CacheCluster
{
    using System;
    using System.Collections.Generic;
    using System.Messaging;
    using System.Threading;
    using System.Windows.Forms;
    using QueueMessage = System.Messaging.Message;

    /// <summary>
    /// The monitor's main window. Its local queue is joined to the multicast address, and each
    /// participant that sends to it gets one row.
    /// </summary>
    public partial class FormCluster : Form
    {
        const string Usage = "Start the monitor with the multicast address of the cache cluster and, if wanted, the name of its local queue:\r\n\r\nCacheCluster.exe <multicast address> [local queue name]\r\n\r\nFor example: CacheCluster.exe 224.0.0.1:8001 monitor";

        // Labels of the cluster's messages. Each message carries its sender's queue as ResponseQueue.
        internal const string StatusRequestLabel = "StatusRequest";
        internal const string StatusLabel = "Status";
        internal const string EvictionLabel = "Eviction";
        internal const string ClosingLabel = "Closing";

        string multicastAddress;
        /// <summary>
        /// The local queue name as given, or null for the per-process name.
        /// </summary>
        string localName;
        string queuePath;
        bool queueCreated;
        MessageQueue queue;
        Thread receiver;
        volatile bool listening;
        internal SortableBindingList<NodeInfo> nodes = new SortableBindingList<NodeInfo>(new List<NodeInfo>());

        public FormCluster(string[] args)
        {
            InitializeComponent();
            if (args.Length < 1)
                return;
            multicastAddress = args[0];
            if (args.Length > 1)
                localName = args[1];
            queuePath = new MSMQChecks(localName, multicastAddress).LocalPath;
            Text += " - " + multicastAddress;
            dataGridViewNodes.DataSource = nodes;
        }

        void StartListening()
        {
            if (!MessageQueue.Exists(queuePath))
            {
                MessageQueue.Create(queuePath);
                queueCreated = true;
            }
            queue = new MessageQueue(queuePath);
            queue.MulticastAddress = multicastAddress;
            queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });
            listening = true;
            receiver = new Thread(ReceiveMessages);
            receiver.IsBackground = true;
            receiver.Start();
        }

        /// <summary>
        /// Returns once the receiver has ended, so that no more messages are taken from the queue.
        /// </summary>
        void StopListening()
        {
            listening = false;
            receiver.Join();
            queue.Close();
        }

        void ReceiveMessages()
        {
            while (listening)
            {
                try
                {
                    QueueMessage m = queue.Receive(new TimeSpan(0, 0, 1));
                    BeginInvoke(new Action<QueueMessage>(HandleMessage), m);
                }
                catch (Exception e)
                {
                    MessageQueueException q = e as MessageQueueException;
                    if (q != null && q.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                        continue;
                    listening = false;
                    BeginInvoke(new Action<string>(ShowError), e.Message);
                }
            }
        }

        void ShowError(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The body of a status request is the UTC ticks of its send time, so that the participant
        /// can tell how long it took.
        /// </summary>
        void SendStatusRequest()
        {
            using (MessageQueue multicast = new MessageQueue("formatname:multicast=" + multicastAddress, false, false, QueueAccessMode.Send))
            {
                multicast.Send(new QueueMessage(DateTime.UtcNow.Ticks.ToString()) { Label = StatusRequestLabel, ResponseQueue = queue });
            }
        }

        /// <summary>
        /// A status body is the pairs that NodeInfo reads, then ';' and the class counts as
        /// ClassName=count pairs. Status requests, its own included, and unknown messages are
        /// ignored.
        /// </summary>
        void HandleMessage(QueueMessage m)
        {
            string label = m.Label;
            if (m.ResponseQueue == null || (label != StatusLabel && label != EvictionLabel && label != ClosingLabel))
                return;
            NodeInfo node = FindNode(m.ResponseQueue.Path);
            string body = (string)m.Body;
            if (label == StatusLabel)
            {
                string[] parts = body.Split(new char[] { ';' }, 2);
                Dictionary<string, int> counts = new Dictionary<string, int>();
                if (parts.Length > 1)
                {
                    foreach (string pair in parts[1].Split(','))
                    {
                        string[] v = pair.Split('=');
                        if (v.Length == 2)
                            counts[v[0]] = Int32.Parse(v[1]);
                    }
                }
                node.UpdateStatus(m.ResponseQueue.Path, parts[0], counts);
            }
            else if (label == EvictionLabel)
            {
                node.Message(body.Length);
            }
            else
            {
                node.closed = true;
            }
            nodes.ResetItem(nodes.IndexOf(node));
            dataGridViewNodes.AutoResizeColumns();
        }

        NodeInfo FindNode(string key)
        {
            foreach (NodeInfo n in nodes)
            {
                if (n.Id == key)
                    return n;
            }
            NodeInfo node = new NodeInfo(key);
            nodes.Add(node);
            return node;
        }

        #region UI Eventhandlers
        private void FormCluster_Load(object sender, EventArgs e)
        {
            if (multicastAddress == null)
            {
                MessageBox.Show(Usage, Text);
                Close();
                return;
            }
            StartListening();
            SendStatusRequest();
        }

        private void FormCluster_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (queue == null)
                return;
            StopListening();
            if (queueCreated)
                MessageQueue.Delete(queuePath);
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            SendStatusRequest();
        }

        private void buttonClassStats_Click(object sender, EventArgs e)
        {
            new FormClassStats(new List<NodeInfo>(nodes)).Show(this);
        }

        /// <summary>
        /// The checks take exclusive read of the local queue, so the window stops listening while
        /// they run and joins again afterwards.
        /// </summary>
        private void buttonChecks_Click(object sender, EventArgs e)
        {
            StopListening();
            using (CheckResultsForm checks = new CheckResultsForm(localName, multicastAddress))
            {
                checks.ShowDialog(this);
            }
            StartListening();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            using (HelpPageForm help = new HelpPageForm())
            {
                help.ShowDialog(this);
            }
        }
        #endregion
    }
}
