/*
 * Starts the cluster window with the command-line arguments. A Telerik OpenAccess profiler loader
 * for assemblies embedded under CacheCluster.embeddedresources is registered before the window
 * runs and removed after the window closes.
 */
using System;
using System.Windows.Forms;
using System.Messaging;

namespace CacheCluster
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Telerik.OpenAccess.Profiler.AssemblyResolveFromEmbeddedResource.RegisterAssemblyLoader("CacheCluster.embeddedresources");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormCluster(args));
            Telerik.OpenAccess.Profiler.AssemblyResolveFromEmbeddedResource.DeregisterAssemblyLoader();
        }
    }
}
