/*
 * Loads a fixed set of assemblies from resources embedded in this assembly when the runtime cannot
 * find them by itself. RegisterAssemblyLoader stores the resource prefix and subscribes to the
 * AssemblyResolve event of the AppDomain, so it must run before any code needs those assemblies.
 * On the first resolve request the handler fills a table that maps exact full assembly names to
 * resource file names. Each later request is matched against that table, and on a hit
 * ResolveAssembly reads the resource bytes, loads them, and caches the loaded assembly by file
 * name.
 */
namespace Telerik.OpenAccess.Profiler {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// RegisterAssemblyLoader resource prefix - for example Namespace.Dll
    /// </summary>
    public class AssemblyResolveFromEmbeddedResource {
        /// <summary>
        /// Loaded assemblies keyed by resource file name, so each embedded file is turned into an
        /// assembly at most once.
        /// </summary>
        static System.Collections.Concurrent.ConcurrentDictionary<string, System.Reflection.Assembly> resolverCache;
        /// <summary>
        /// Full assembly display name mapped to resource file name. It stays null until the first
        /// resolve request.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, string> resourceNameCache;
        static string resourcePrefix;
        static readonly object initLock = new object();
        /// <summary>
        /// Each call adds another subscription, and DeregisterAssemblyLoader removes only one.
        /// </summary>
        public static void RegisterAssemblyLoader(string resourcePrefix) {
            AssemblyResolveFromEmbeddedResource.resourcePrefix = resourcePrefix;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }
        public static void DeregisterAssemblyLoader() {
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }
        static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            string name = args.Name;
            string resourceName;
            // Lazy one-time setup on the first resolve, under a lock so that no other first call
            // sees the tables before they are filled.
            lock (initLock) {
                if (resourceNameCache == null) {
                    resourceNameCache = new System.Collections.Generic.Dictionary<string, string>(30);
                    resolverCache = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Reflection.Assembly>();
                    string[] kendoAsm = new string[] {
                        "Telerik.Windows.Controls.Chart",
                        "Telerik.Windows.Controls.Charting", 
                        "Telerik.Windows.Controls", 
                        "Telerik.Windows.Controls.GridView", 
                        "Telerik.Windows.Controls.Input", 
                        "Telerik.Windows.Controls.Navigation", 
                        "Telerik.Windows.Data"};
                    string telerikVer = ", Version=2011.3.1109.35, Culture=neutral, PublicKeyToken=5803cfa389c90ce7";
                    foreach (string asm in kendoAsm)
                    {
                        RegisterAssembly(asm + telerikVer, asm + ".dll");
                    }
                    string[] otherAsm = new string[] {
                        "Laan.SQL.Formatter",
                        "Laan.SQL.Parser"
                    };
                    string otherVer = ", Version=1.0.0.0, Culture=neutral, PublicKeyToken=38381f803377176d";
                    foreach (string asm in otherAsm)
                    {
                        RegisterAssembly(asm + otherVer, asm + ".dll");
                    }
                    string[] oaAsm = new string[] {
                        "Telerik.OpenAccess","Telerik.OpenAccess.35.Extensions","Telerik.OpenAccess.Runtime",
                                  "Telerik.OpenAccess.ProfilerClient","Telerik.OpenAccess.ProfilerDataAdapter"
                    };
                    string oaVer = ", Version=2014.3.1027.1, Culture=neutral, PublicKeyToken=7ce17eeaf1d59342";
                    foreach (string asm in oaAsm)
                    {
                        RegisterAssembly(asm + oaVer, asm + ".dll");
                    }
                }
            }
            // The lookup uses the exact requested display name, so a request with a different
            // version, culture, key or a partial name finds nothing. It then returns null, leaving
            // the request to other handlers.
            if (resourceNameCache.TryGetValue(name, out resourceName)) {
                return ResolveAssembly(resourceName);
            }
            return null;
        }
        static void RegisterAssembly(string key, string resource) {
            resourceNameCache[key] = resource;
        }
        static System.Reflection.Assembly ResolveAssembly(string key) {
            System.Reflection.Assembly assembly;
            // This is a lock-free fast path. The second lookup inside the lock stops two threads
            // that missed at the same time from loading the same bytes twice.
            if (resolverCache.TryGetValue(key, out assembly)) {
                return assembly;
            }
            lock (resolverCache) {
                if (resolverCache.TryGetValue(key, out assembly)) {
                    return assembly;
                }
                try {
                    // For example, prefix "App.Libs" and file "Foo.dll" give the manifest resource
                    // name "App.Libs.Foo.dll".
                    string path = resourcePrefix + "." + key;

                    // If no resource has that name, the stream is null and the exception that
                    // follows is swallowed below.
                    using (System.IO.Stream resource = typeof(AssemblyResolveFromEmbeddedResource).Assembly.GetManifestResourceStream(path)) {
                        byte[] assemblyBytes = new byte[resource.Length];
                        resource.Read(assemblyBytes, 0, assemblyBytes.Length);
                        System.Reflection.Assembly loadedAssembly = System.Reflection.Assembly.Load(assemblyBytes);
                        // Failures are not cached, so a failed file is tried again on every later
                        // request for it.
                        resolverCache[key] = loadedAssembly;
                        return loadedAssembly;
                    }
                } catch {
                    //if something goes wrong - pass to the next handler
                }
            }
            return null;
        }
    }
}
