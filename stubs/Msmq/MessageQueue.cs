// Stand-in for MSMQ (the System.Messaging members this project calls), since MSMQ does not exist
// on this machine. A queue is a folder under the folder named by MSMQ_STANDIN_DIR (default: msmq
// in the system temp folder), so every process on this machine shares the same queues.
namespace System.Messaging
{
    using System.IO;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;

    public enum QueueAccessMode
    {
        Send = 2,
        SendAndReceive = 3
    }

    public enum MessageQueueErrorCode
    {
        IOTimeout,
        QueueExists,
        QueueNotFound
    }

    public class MessageQueueException : Exception
    {
        public MessageQueueException(MessageQueueErrorCode code, string message)
            : base(message)
        {
            MessageQueueErrorCode = code;
        }

        public MessageQueueErrorCode MessageQueueErrorCode { get; private set; }
    }

    public class XmlMessageFormatter
    {
        readonly Type[] targetTypes;

        public XmlMessageFormatter(Type[] targetTypes)
        {
            this.targetTypes = targetTypes;
        }

        /// <summary>
        /// The first target type whose root element matches reads the body, as in MSMQ.
        /// </summary>
        internal object Read(string xml)
        {
            foreach (Type type in targetTypes)
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    if (serializer.CanDeserialize(reader))
                        return serializer.Deserialize(reader);
                }
            }
            throw new InvalidOperationException("No target type of the formatter matches the message body.");
        }
    }

    public class Message
    {
        object body;
        /// <summary>
        /// A received body stays XML until it is first read, so a message of an unknown type only
        /// fails when its Body is asked for.
        /// </summary>
        internal string xml;
        internal XmlMessageFormatter formatter;

        public Message(object body)
        {
            this.body = body;
        }

        public object Body
        {
            get
            {
                if (xml != null)
                {
                    body = formatter.Read(xml);
                    xml = null;
                }
                return body;
            }
        }

        public string Label { get; set; }

        public MessageQueue ResponseQueue { get; set; }
    }

    public class MessageQueue : IDisposable
    {
        const string MulticastPrefix = "formatname:multicast=";
        static int sequence;
        readonly string path;
        readonly string multicastTarget;
        readonly bool canReceive;

        public MessageQueue(string path)
            : this(path, false, false, QueueAccessMode.SendAndReceive)
        {
        }

        public MessageQueue(string path, bool sharedModeDenyReceive, bool enableCache, QueueAccessMode accessMode)
        {
            this.path = path;
            DenySharedReceive = sharedModeDenyReceive;
            if (path.StartsWith(MulticastPrefix, StringComparison.OrdinalIgnoreCase))
                multicastTarget = path.Substring(MulticastPrefix.Length);
            canReceive = multicastTarget == null && accessMode != QueueAccessMode.Send;
            Formatter = new XmlMessageFormatter(new Type[0]);
        }

        public string Path
        {
            get { return path; }
        }

        public bool DenySharedReceive { get; set; }

        public XmlMessageFormatter Formatter { get; set; }

        /// <summary>
        /// Joins the queue to the address for every process, or leaves it when set to null.
        /// </summary>
        public string MulticastAddress
        {
            set
            {
                string file = System.IO.Path.Combine(Folder(path), "multicast");
                if (value == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, value);
            }
        }

        public bool CanRead
        {
            get { return canReceive && Exists(path); }
        }

        static string Root
        {
            get
            {
                return Environment.GetEnvironmentVariable("MSMQ_STANDIN_DIR")
                    ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "msmq");
            }
        }

        /// <summary>
        /// Queue names are case-insensitive; the machine part (".\PRIVATE$\") is left out.
        /// </summary>
        static string Folder(string path)
        {
            return System.IO.Path.Combine(Root, path.Substring(path.LastIndexOf('\\') + 1).ToLowerInvariant());
        }

        public static bool Exists(string path)
        {
            return Directory.Exists(Folder(path));
        }

        public static MessageQueue Create(string path)
        {
            if (Exists(path))
                throw new MessageQueueException(MessageQueueErrorCode.QueueExists, "The queue " + path + " already exists.");
            Directory.CreateDirectory(Folder(path));
            return new MessageQueue(path);
        }

        public static void Delete(string path)
        {
            if (!Exists(path))
                throw new MessageQueueException(MessageQueueErrorCode.QueueNotFound, "The queue " + path + " does not exist.");
            Directory.Delete(Folder(path), true);
        }

        public void Purge()
        {
            foreach (string file in Directory.GetFiles(Folder(path), "*.msg"))
                File.Delete(file);
        }

        /// <summary>
        /// To a multicast address, one copy goes into every queue joined to it at this moment.
        /// </summary>
        public void Send(object obj)
        {
            Message message = obj as Message ?? new Message(obj);
            if (multicastTarget == null)
            {
                Store(Folder(path), message);
                return;
            }
            if (!Directory.Exists(Root))
                return;
            foreach (string folder in Directory.GetDirectories(Root))
            {
                string file = System.IO.Path.Combine(folder, "multicast");
                if (File.Exists(file) && string.Equals(File.ReadAllText(file), multicastTarget, StringComparison.OrdinalIgnoreCase))
                    Store(folder, message);
            }
        }

        /// <summary>
        /// Written under a temporary name and then renamed, so a reader never sees half a message.
        /// File names sort oldest first.
        /// </summary>
        static void Store(string folder, Message message)
        {
            if (!Directory.Exists(folder))
                throw new MessageQueueException(MessageQueueErrorCode.QueueNotFound, "The queue " + folder + " does not exist.");
            string name = System.IO.Path.Combine(folder, string.Format("{0:D19}-{1:D10}-{2:N}",
                DateTime.UtcNow.Ticks, Interlocked.Increment(ref sequence), Guid.NewGuid()));
            using (StreamWriter writer = new StreamWriter(name + ".tmp"))
            {
                writer.WriteLine(message.Label);
                writer.WriteLine(message.ResponseQueue == null ? "" : message.ResponseQueue.Path);
                new XmlSerializer(message.Body.GetType()).Serialize(writer, message.Body);
            }
            File.Move(name + ".tmp", name + ".msg");
        }

        /// <summary>
        /// Hands the oldest message to exactly one receiver: whoever renames its file first owns it.
        /// </summary>
        public Message Receive(TimeSpan timeout)
        {
            string folder = Folder(path);
            DateTime end = DateTime.UtcNow + timeout;
            while (true)
            {
                string[] files = Directory.GetFiles(folder, "*.msg");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string taken = file + "." + Guid.NewGuid().ToString("N");
                    try
                    {
                        File.Move(file, taken);
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                    Message message = new Message(null);
                    using (StreamReader reader = new StreamReader(taken))
                    {
                        message.Label = reader.ReadLine();
                        string response = reader.ReadLine();
                        if (response.Length > 0)
                            message.ResponseQueue = new MessageQueue(response);
                        message.xml = reader.ReadToEnd();
                    }
                    message.formatter = Formatter;
                    File.Delete(taken);
                    return message;
                }
                if (DateTime.UtcNow >= end)
                    throw new MessageQueueException(MessageQueueErrorCode.IOTimeout, "Timeout for the requested operation has expired.");
                Thread.Sleep(20);
            }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
