// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization), which NuGet does
// not serve here. Only what BundleConfig calls: the bundles are kept, nothing is served from them.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public class ScriptBundle
    {
        public ScriptBundle(string virtualPath)
        {
            Path = virtualPath;
            Files = new List<string>();
        }

        public string Path { get; private set; }

        public List<string> Files { get; private set; }

        public ScriptBundle Include(params string[] virtualPaths)
        {
            Files.AddRange(virtualPaths);
            return this;
        }
    }

    public class BundleCollection : List<ScriptBundle>
    {
    }

    public static class BundleTable
    {
        static readonly BundleCollection bundles = new BundleCollection();

        public static BundleCollection Bundles { get { return bundles; } }
    }
}
