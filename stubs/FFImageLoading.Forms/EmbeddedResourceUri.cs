// Stand-in for FFImageLoading: parses resource://name?assembly=asm and opens that embedded resource's stream.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FFImageLoading.Work
{
    internal sealed class EmbeddedResourceUri
    {
        const string Scheme = "resource://";

        EmbeddedResourceUri(string resourceName, string assemblyName)
        {
            ResourceName = resourceName;
            AssemblyName = assemblyName;
        }

        /// <summary>Manifest resource name, case kept (System.Uri would lower-case it).</summary>
        public string ResourceName { get; }

        /// <summary>Simple name of the assembly holding the resource; null means search every loaded assembly.</summary>
        public string AssemblyName { get; }

        public static bool TryParse(string text, out EmbeddedResourceUri uri)
        {
            uri = null;
            if (text == null || !text.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
                return false;

            var rest = text.Substring(Scheme.Length);
            string query = null;
            var mark = rest.IndexOf('?');
            if (mark >= 0)
            {
                query = rest.Substring(mark + 1);
                rest = rest.Substring(0, mark);
            }
            var name = Uri.UnescapeDataString(rest).TrimEnd('/');
            if (name.Length == 0)
                return false;

            string assembly = null;
            if (query != null)
            {
                foreach (var part in query.Split('&'))
                {
                    var eq = part.IndexOf('=');
                    if (eq > 0 && string.Equals(part.Substring(0, eq), "assembly", StringComparison.OrdinalIgnoreCase))
                        assembly = Uri.UnescapeDataString(part.Substring(eq + 1));
                }
            }
            uri = new EmbeddedResourceUri(name, string.IsNullOrEmpty(assembly) ? null : assembly);
            return true;
        }

        /// <summary>Opens the resource; throws FileNotFoundException when the assembly or the resource is missing.</summary>
        public Stream Open()
        {
            if (AssemblyName != null)
            {
                var assembly = FindAssembly(AssemblyName);
                var stream = assembly.GetManifestResourceStream(ResourceName);
                if (stream == null)
                    throw new FileNotFoundException($"Assembly '{AssemblyName}' has no embedded resource '{ResourceName}'.", ResourceName);
                return stream;
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                if (assembly.GetManifestResourceNames().Contains(ResourceName))
                    return assembly.GetManifestResourceStream(ResourceName);
            }
            throw new FileNotFoundException($"No loaded assembly has an embedded resource '{ResourceName}'.", ResourceName);
        }

        static Assembly FindAssembly(string name)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            return loaded ?? Assembly.Load(new AssemblyName(name));
        }
    }
}
