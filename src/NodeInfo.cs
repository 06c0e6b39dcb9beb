/*
 * Keeps the last known status of one participant, keyed by the id given at construction.
 * UpdateStatus parses a comma-separated list of key=value pairs into fields, can also take a
 * dictionary of named counts, and clears the cached sum of those counts. Message records local
 * activity by stamping the time and adding one to Send. The public properties show the fields as
 * short codes, times and counters, with descriptions attached for property displays.
 */
using System;
using Telerik.OpenAccess;
using System.Collections.Generic;

namespace CacheCluster
{
    public class NodeInfo
    {
        string id;
        string identifier;
        string machine;
        string pid;
        /// <summary>
        /// Stays 0 until an Admin pair is parsed, then holds 1 for "True" and 2 for any other
        /// value; the Admin property maps these to A, N and ?.
        /// </summary>
        int admin;
        int msgsS;
        int msgsR;
        int pingR;
        int duration;
        DateTime last;
        Dictionary<string, int> numbers;
        double entry;

        /// <summary>
        /// Set by code outside this class; the State property shows it as C instead of R.
        /// </summary>
        internal bool closed;

        public string Id
        {
            get
            {
                return id;
            }
        }

        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                identifier = value;
            }
        }

        public string Machine
        {
            get
            {
                return machine;
            }
        }

        public string PID
        {
            get
            {
                return pid;
            }
        }

        public string Admin
        {
            get
            {
                switch (admin)
                {
                    case 1:
                        return "A";
                    case 2:
                        return "N";
                    default:
                        return "?";
                }
            }
        }

        /// <summary>
        /// The participant's own MsgS value replaces this count on each UpdateStatus, and Message
        /// adds one to it between updates.
        /// </summary>
        [System.ComponentModel.Description("Number of send eviction requests as stated by the participant; increased locally.")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public int Send
        {
            get
            {
                return msgsS;
            }
            set
            {
                msgsS = value;
            }
        }

        [System.ComponentModel.Description("Number of received eviction requests as stated by the participant.")]
        public int Recv
        {
            get
            {
                return msgsR;
            }
        }

        [System.ComponentModel.Description("Number of received status requests as stated by the participant.")]
        public int Ping
        {
            get
            {
                return pingR;
            }
            set
            {
                pingR = value;
            }
        }

        [System.ComponentModel.Description("Time to get the response from the participant.")]
        public double Delay
        {
            get
            {
                // Duration is parsed as an integer, so Delay only ever holds whole numbers.
                return duration;
            }
        }

        [System.ComponentModel.Description("Time to enter the cache in the participant.")]
        public double CacheEntry
        {
            get
            {
                return entry;
            }
        }

        [System.ComponentModel.Description("Time when the last message was received.")]
        public string LastMessage
        {
            get
            {
                // Only the time of day with milliseconds is shown, e.g. 14:03:07.125; the date is
                // dropped.
                return last.ToString("HH:mm:ss.fff");
            }
        }

        public string State
        {
            get
            {
                if (closed)
                    return "C";
                return "R";
            }
        }

        public Dictionary<string, int> Numbers
        {
          get
          {
            return this.numbers;
          }
        }

        /// <summary>
        /// -1 marks the sum as not computed; SumNumbers fills it on the first read and UpdateStatus
        /// resets it.
        /// </summary>
        int sumnumbers = -1;

        /// <summary>
        /// last starts at construction time, so LastMessage has a value before any message arrives.
        /// </summary>
        internal NodeInfo(string x)
        {
            id = x;
            last = DateTime.Now;
        }

        internal void Message(int l)
        {
            last = DateTime.Now;
            Send += 1;
        }

        /// <summary>
        /// TryParse sets v to 0 when parsing fails, so a missing or malformed number reads as 0.
        /// </summary>
        private int Value(string x)
        {
            int v = 0;
            Int32.TryParse(x, out v);
            return v;
        }

        internal int SumNumbers
        {
          get
          {
            // The sum stays cached until the next UpdateStatus, so changes made directly to the
            // dictionary do not show until then.
            if (sumnumbers < 0)
            {
              sumnumbers = 0;
              foreach (int i in numbers.Values)
                sumnumbers += i;
            }
            return sumnumbers;
          }
        }

        internal void UpdateStatus(string identifier, string messageBody, Dictionary<string, int> nums)
        {
            // The string overload runs first and resets the cached sum; the new dictionary is
            // stored afterwards, so the next SumNumbers sums nums.
            UpdateStatus(identifier, messageBody);
            numbers = nums;
        }

        internal void UpdateStatus(string identifier, string messageBody)
        {
            // The first 11 characters are dropped, e.g. "abcdefghijkNode7" becomes "Node7"; a null
            // or shorter identifier leaves the stored one unchanged.
            if (identifier != null && identifier.Length >= 11)
              this.identifier = identifier.Substring(11);
            string[] pairs = messageBody.Split(',');
            foreach (string pair in pairs)
            {
                // A pair without exactly one '=' is skipped, e.g. "Admin" or "a=b=c", and keys not
                // listed below change nothing.
                string[] v = pair.Split('=');
                if (v.Length != 2)
                    continue;
                switch (v[0])
                {
                    case "MachineName":
                        machine = v[1];
                        break;
                    case "ProcessId":
                        pid = v[1];
                        break;
                    case "MsgS":
                        msgsS = Value(v[1]);
                        break;
                    case "MsgR":
                        msgsR = Value(v[1]);
                        break;
                    case "PingR":
                        pingR = Value(v[1]);
                        break;
                    case "Admin":
                        // The match is case-sensitive: only the exact text "True" gives 1.
                        admin = "True".Equals(v[1]) ? 1 : 2;
                        break;
                    case "Duration":
                        duration = Value(v[1]);
                        break;
                    case "Entry":
                        // Unlike the other numbers, Entry uses Double.Parse, which follows the
                        // current culture and throws on malformed text instead of yielding 0.
                        entry = Double.Parse(v[1]);
                        break;
                }
            }

            sumnumbers = -1;
        }
    }
}
