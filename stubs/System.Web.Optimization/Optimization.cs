// Stand-in for System.Web.Optimization (its NuGet package is not served here): only what BundleConfig
// and the views call. Render writes one tag per file that a bundle's Include patterns ({version}, *)
// match in the site, pattern by pattern, as the library does with optimizations off.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;

namespace System.Web.Optimization
{
    public class Bundle
    {
        readonly List<string> patterns = new List<string>();

        public Bundle(string virtualPath) { Path = virtualPath; }

        public string Path { get; }

        public Bundle Include(params string[] virtualPaths)
        {
            patterns.AddRange(virtualPaths);
            return this;
        }

        internal IEnumerable<string> Files()
        {
            foreach (var pattern in patterns)
            {
                int slash = pattern.LastIndexOf('/');
                string folder = pattern.Substring(0, slash + 1);
                string physical = HostingEnvironment.MapPath(folder);
                if (!Directory.Exists(physical)) continue;
                var name = new Regex("^" + Regex.Escape(pattern.Substring(slash + 1))
                    .Replace(@"\{version}", @"\d+(\.\d+)*").Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
                foreach (var file in Directory.GetFiles(physical).Select(System.IO.Path.GetFileName)
                             .Where(f => name.IsMatch(f)).OrderBy(f => f, StringComparer.Ordinal))
                    yield return folder + file;
            }
        }
    }

    public class ScriptBundle : Bundle { public ScriptBundle(string virtualPath) : base(virtualPath) { } }

    public class StyleBundle : Bundle { public StyleBundle(string virtualPath) : base(virtualPath) { } }

    public class BundleCollection : List<Bundle> { }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();

        internal static IHtmlString Render(string tag, string[] paths)
        {
            var html = new StringBuilder();
            foreach (var path in paths)
            {
                var bundle = Bundles.FirstOrDefault(b => string.Equals(b.Path, path, StringComparison.OrdinalIgnoreCase));
                foreach (var file in bundle != null ? bundle.Files() : new[] { path })
                    html.AppendFormat(tag, VirtualPathUtility.ToAbsolute(file)).AppendLine();
            }
            return new HtmlString(html.ToString());
        }
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths) => BundleTable.Render("<script src=\"{0}\"></script>", paths);
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths) => BundleTable.Render("<link href=\"{0}\" rel=\"stylesheet\"/>", paths);
    }
}
