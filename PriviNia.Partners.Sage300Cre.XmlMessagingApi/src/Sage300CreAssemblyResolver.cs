/*
 * Handles assembly-resolve events for assemblies whose names contain "Sage." by looking each one
 * up in the global assembly cache and loading it from the path returned. Names without that text,
 * and satellite ".resources" assemblies, get null, which the runtime treats as not resolved.
 */
using System;
using System.GACManagedAccess;
using System.Linq;
using System.Reflection;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public class Sage300CreAssemblyResolver
    {
        public static Assembly ResolveSageReferences(object sender, ResolveEventArgs args)
        {
            var assemblyName = args.Name;
            if (!assemblyName.Contains("Sage."))
            {
                return null;
            }
            if (assemblyName.Contains(".resources"))
            {
                return null;
            }
            Console.WriteLine($"Assembly: {assemblyName} was not found. Attempting to Resolve now.");
            // Only the simple name before the first comma is passed on, so version, culture and
            // key token are dropped; for example "Sage.Messaging, Version=..., Culture=neutral"
            // becomes "Sage.Messaging".
            return AttemptToResolve(assemblyName.Split(',').First().Trim());
        }

        private static Assembly AttemptToResolve(string assemblyName)
        {
            // The cache lookup supplies the file path that LoadFrom then loads.
            var testQuery = AssemblyCache.QueryAssemblyInfo(assemblyName);
            return Assembly.LoadFrom(testQuery);
        }
    }
}
