using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("CacheCluster")]
[assembly: InternalsVisibleTo("CacheCluster.Tests")]
