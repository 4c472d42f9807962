// Stand-in for System.GACManagedAccess.AssemblyCache, the managed wrapper of the fusion GAC API
// (served by no registry). Only QueryAssemblyInfo, which part 021 calls. Instead of asking fusion
// it looks through the global assembly cache folders: those of .NET Framework on Windows and the
// gac folder of the running Mono.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace System.GACManagedAccess
{
    public static class AssemblyCache
    {
        /// <summary>
        /// Returns the file path of the cached assembly with this display name ("Sage.Messaging" or
        /// a full name, whose version and public key token then have to match); the highest version
        /// when several are cached. Throws FileNotFoundException when none is.
        /// </summary>
        public static string QueryAssemblyInfo(string assemblyName)
        {
            var name = new AssemblyName(assemblyName);
            var token = name.GetPublicKeyToken();
            var tokenText = token == null || token.Length == 0 ? null : string.Concat(token.Select(b => b.ToString("x2")));

            var found = GacRoots()
                .Select(root => Path.Combine(root, name.Name))
                .Where(Directory.Exists)
                .SelectMany(Directory.GetDirectories)
                .Select(folder => new { Folder = folder, Parts = Path.GetFileName(folder).Split(new[] { "__" }, StringSplitOptions.None) })
                .Where(f => f.Parts.Length == 2 && Version.TryParse(f.Parts[0].Replace("v4.0_", ""), out _))
                .Select(f => new { Path = Path.Combine(f.Folder, name.Name + ".dll"), Version = Version.Parse(f.Parts[0].Replace("v4.0_", "")), Token = f.Parts[1] })
                .Where(f => File.Exists(f.Path)
                    && (name.Version == null || f.Version == name.Version)
                    && (tokenText == null || string.Equals(f.Token, tokenText, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(f => f.Version)
                .FirstOrDefault();

            if (found == null)
                throw new FileNotFoundException($"The assembly {assemblyName} is not in the global assembly cache.", assemblyName);
            return found.Path;
        }

        private static IEnumerable<string> GacRoots()
        {
            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            if (!string.IsNullOrEmpty(windows))
            {
                foreach (var gac in new[] { "GAC_MSIL", "GAC_32", "GAC_64" })
                    yield return Path.Combine(windows, "Microsoft.NET", "assembly", gac);
                foreach (var gac in new[] { "GAC_MSIL", "GAC", "GAC_32", "GAC_64" })
                    yield return Path.Combine(windows, "assembly", gac);
            }
            // Mono keeps its cache in lib/mono/gac, beside the lib/mono/4.5 folder of mscorlib.
            var frameworkFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);
            if (Type.GetType("Mono.Runtime") != null && frameworkFolder != null)
                yield return Path.Combine(Path.GetDirectoryName(frameworkFolder), "gac");
        }
    }
}
