using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace Connector.Roslyn
{
    /// <summary>
    /// Compiles generated classes into an in-memory assembly and loads it.
    /// </summary>
    public class CSharpAssemblyGenerator
    {
        /// <summary>
        /// Assemblies the generated code is compiled against; those they reference are added too.
        /// </summary>
        protected virtual IEnumerable<Assembly> GetReferencedAssemblies()
        {
            yield return typeof(object).Assembly;
            yield return typeof(Enumerable).Assembly;
            yield return typeof(Uri).Assembly;
        }

        protected virtual IEnumerable<string> GetUsingNamespaces()
        {
            yield return "System";
            yield return "System.Collections.Generic";
            yield return "System.Linq";
        }

        /// <summary>
        /// The source of one compilation unit: the usings, then each class in its namespace.
        /// </summary>
        public string GetCode(IEnumerable<CSharpClass> classes)
        {
            var usings = GetUsingNamespaces().Where(n => !string.IsNullOrWhiteSpace(n)).Distinct().Select(n => "using " + n + ";\n");
            return string.Concat(usings) + "\n" + string.Join("\n", classes.Select(c => c.ToString()));
        }

        /// <exception cref="CompilationException">The code does not compile.</exception>
        public Assembly GenerateAssembly(IEnumerable<CSharpClass> classes)
        {
            var code = GetCode(classes);
            var compilation = CSharpCompilation.Create(
                "Generated_" + Guid.NewGuid().ToString("N"),
                new[] { CSharpSyntaxTree.ParseText(code) },
                GetMetadataReferences(),
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

            using (var stream = new MemoryStream())
            {
                var result = compilation.Emit(stream);
                if (!result.Success)
                {
                    throw new CompilationException(code, result.Diagnostics.Where(d => d.Severity >= DiagnosticSeverity.Warning).ToArray());
                }

                return Assembly.Load(stream.ToArray());
            }
        }

        private IEnumerable<MetadataReference> GetMetadataReferences()
        {
            var assemblies = new List<Assembly>();
            foreach (var assembly in GetReferencedAssemblies().Where(a => a != null).Distinct())
            {
                assemblies.Add(assembly);
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    try
                    {
                        assemblies.Add(Assembly.Load(name));
                    }
                    catch (Exception)
                    {
                        // A reference that can't be loaded here is only needed if the generated
                        // code touches its types, and then the compilation names it.
                    }
                }
            }

            return assemblies
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .Select(a => a.Location)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(l => (MetadataReference)MetadataReference.CreateFromFile(l))
                .ToArray();
        }
    }

    /// <summary>
    /// Generated code that did not compile, with the code and the compiler's diagnostics.
    /// </summary>
    public class CompilationException : Exception
    {
        public CompilationException(string code, IEnumerable<Diagnostic> diagnosticsErrors)
            : base("The generated code did not compile: " + string.Join(" ", diagnosticsErrors.Where(d => d.Severity == DiagnosticSeverity.Error).Take(5)))
        {
            Code = code;
            DiagnosticsErrors = diagnosticsErrors;
        }

        public string Code { get; }

        public IEnumerable<Diagnostic> DiagnosticsErrors { get; }
    }
}
