// Stand-in for a cache cluster participant: an application whose second-level cache joins the
// cluster over MSMQ multicast. It answers status requests with its real counters, multicasts one
// eviction for each line read from standard input and says when it closes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Messaging;
using System.Threading;

namespace CacheCluster.Participant
{
    class Participant
    {
        static readonly object counters = new object();
        static int msgS, msgR, pingR;
        static bool admin;
        static string classCounts;
        static string multicastAddress;
        static MessageQueue queue;
        static volatile bool running = true;

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: Participant.exe <multicast address> [admin] [ClassName=count ...]");
                return 1;
            }
            multicastAddress = args[0];
            List<string> counts = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "admin")
                    admin = true;
                else
                {
                    string[] v = args[i].Split('=');
                    counts.Add(v[0] + "=" + Int32.Parse(v[1]));
                }
            }
            classCounts = string.Join(",", counts.ToArray());

            string path = @".\PRIVATE$\" + multicastAddress + "__" + Process.GetCurrentProcess().Id;
            MessageQueue.Create(path);
            queue = new MessageQueue(path);
            queue.MulticastAddress = multicastAddress;
            queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });
            Thread receiver = new Thread(Receive);
            receiver.Start();

            // Each line is one modifying transaction, which evicts its objects in the whole cluster.
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Multicast("Eviction", line);
                lock (counters)
                    msgS++;
            }
            Multicast("Closing", "");
            running = false;
            receiver.Join();
            MessageQueue.Delete(path);
            return 0;
        }

        static void Multicast(string label, string body)
        {
            using (MessageQueue multicast = new MessageQueue("formatname:multicast=" + multicastAddress, false, false, QueueAccessMode.Send))
            {
                multicast.Send(new Message(body) { Label = label, ResponseQueue = queue });
            }
        }

        static void Receive()
        {
            while (running)
            {
                Message m;
                try
                {
                    m = queue.Receive(new TimeSpan(0, 0, 1));
                }
                catch (MessageQueueException e)
                {
                    if (e.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                        continue;
                    throw;
                }
                // Its own multicasts come back too.
                if (m.ResponseQueue == null || m.ResponseQueue.Path == queue.Path)
                    continue;
                if (m.Label == "Eviction")
                {
                    lock (counters)
                        msgR++;
                }
                else if (m.Label == "StatusRequest")
                {
                    Answer(m);
                }
            }
        }

        /// <summary>
        /// The request's body is the UTC ticks of its send time.
        /// </summary>
        static void Answer(Message request)
        {
            string status;
            Stopwatch entering = Stopwatch.StartNew();
            lock (counters)
            {
                double entry = entering.Elapsed.TotalMilliseconds;
                pingR++;
                int duration = (int)(DateTime.UtcNow - new DateTime(Int64.Parse((string)request.Body), DateTimeKind.Utc)).TotalMilliseconds;
                status = string.Format(CultureInfo.InvariantCulture,
                    "MachineName={0},ProcessId={1},MsgS={2},MsgR={3},PingR={4},Admin={5},Duration={6},Entry={7};{8}",
                    Environment.MachineName, Process.GetCurrentProcess().Id, msgS, msgR, pingR, admin, duration, entry, classCounts);
            }
            request.ResponseQueue.Send(new Message(status) { Label = "Status", ResponseQueue = queue });
        }
    }
}
