/*
 * Builds a table of cached instance counts per class from a list of node statistics. There is one
 * row per class name seen on any node, plus an extra all-classes row, a column for the summed
 * cluster count, and one column per node. The constructor merges the Numbers map of each node into
 * ClassInfo entries, wraps them in a SortableBindingList, and attaches a virtual column for each
 * node. The grid then reads each per-node cell through NumClassOnParty, which looks the row's
 * class up in that node's own map.
 */
namespace CacheCluster
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class FormClassStats : Form
    {
        /// <summary>
        /// Holds only nodes whose Numbers map is not null, keyed by Identifier. A later node with
        /// the same Identifier replaces the earlier one.
        /// </summary>
        internal Dictionary<string, NodeInfo> nodes;
        SortableBindingList<ClassInfo> list;
        string ALLOBJECTS = " All Classes";
        public FormClassStats(List<NodeInfo> stats)
        {
            // create class stat list
            Dictionary<string, ClassInfo> entries = new Dictionary<string, ClassInfo>(1000);
            nodes = new Dictionary<string, NodeInfo>(stats.Count);
            foreach (NodeInfo s in stats)
            {
                Dictionary<string, int> numbers = s.Numbers;
                if (numbers != null)
                {
                    // Nodes with a null Numbers map get no column and add nothing to the totals.
                    nodes[s.Identifier] = s;
                    foreach (string key in numbers.Keys)
                    {
                        int num = numbers[key];
                        if (!entries.ContainsKey(key))
                        {
                            // The first node to report a class sets its starting count as is.
                            // Later nodes add only positive counts: for example 3, then 2, then 0
                            // gives 5.
                            entries[key] = new ClassInfo(key, num);
                        } else
                        {
                            if (num > 0)
                                entries[key].num += num;
                        }
                    }
                }
            }
            List<ClassInfo> sl = new List<ClassInfo>(entries.Count);
            foreach (ClassInfo v in entries.Values)
            {
                sl.Add(v);
            }
            // tally class entry
            sl.Add(new ClassInfo(ALLOBJECTS, -1));

            list = new SortableBindingList<ClassInfo>(sl);
            InitializeComponent();
            if (nodes.Keys.Count > 0)
            {
                foreach (string k in nodes.Keys)
                {
                    // Each node gets an int column named by its identifier, and NumClassOnParty
                    // fills its cells.
                    list.AddVirtualProperty(k, k, typeof(int), new SortableBindingList<ClassInfo>.GetVirtualValue(this.NumClassOnParty), null);
                }
            }
            this.dataGridViewClassStats.DataSource = list;
            this.dataGridViewClassStats.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            // Depending on the binding order, the last column may be a node column or the cluster
            // total. Whichever it is takes the remaining width.
            this.dataGridViewClassStats.Columns[this.dataGridViewClassStats.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
        /// <summary>
        /// A class missing from this node yields 0 through TryGetValue. The all-classes row instead
        /// takes the node's SumNumbers, and any exception also yields 0.
        /// </summary>
        private object NumClassOnParty(ClassInfo x, string party)
        {
            NodeInfo n = nodes[party];
            try
            {
                int c;
                if (!n.Numbers.TryGetValue(x.name, out c))
                {
                    if (x.name == ALLOBJECTS)
                        c = n.SumNumbers;
                }
                return c;
            } catch
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Row object bound to the grid. Only the two public properties become columns, with their
    /// DisplayName attributes as headers.
    /// </summary>
    internal sealed class ClassInfo
    {
        internal string name;
        internal int num;
        internal ClassInfo(string name, int num)
        {
            this.name = name;
            this.num = num;
        }
        [System.ComponentModel.DisplayName("Class Name"), System.ComponentModel.Description("The class name of the cached instances.")]
        public string Name
        {
            get { return name; }
        }
        [System.ComponentModel.Description("The number of cached instances in the whole cluster."), System.ComponentModel.DisplayName("Entire Cluster")]
        public int Number
        {
            get { return num; }
        }
    }
}
