/*
 * Resolves assemblies the runtime cannot find by serving them from resources embedded in this
 * assembly. Attach hooks ResolveAssembly onto the current domain's AssemblyResolve event. Each
 * request first reuses an already loaded assembly with the same name and culture. Failing that, it
 * looks the name up in the two maps filled by the static constructor, inflates the matching
 * compressed resource and loads it from bytes, with its symbols when a symbol resource is mapped.
 * Names that could not be served are remembered in nullCache, so later requests with the same
 * string return null without searching again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Holds the exact display strings passed to ResolveAssembly that found no embedded
        /// resource; only the keys matter, and every value stored is true.
        /// </summary>
        private static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Maps a lowercase simple assembly name to the manifest resource holding its compressed
        /// image. For satellite resource assemblies the culture name and a dot come first in the
        /// key.
        /// </summary>
        private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Uses the same key scheme as assemblyNames but points to the compressed symbol file; only
        /// some assemblies have an entry, and those without one are loaded without symbols.
        /// </summary>
        private static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        /// <summary>
        /// Runs once before the class is first used, so both maps are complete before Attach can
        /// install the handler. Keys are compared with the dictionary's default ordinal,
        /// case-sensitive comparer, so they must match exactly what ReadFromEmbeddedResources
        /// builds. Dictionary.Add throws on a repeated key, which would make the type initializer
        /// fail.
        /// </summary>
        static AssemblyLoader()
        {
            assemblyNames.Add("autofac", "costura.autofac.dll.zip");
            assemblyNames.Add("automapper.attributes", "costura.automapper.attributes.dll.zip");
            assemblyNames.Add("automapper", "costura.automapper.dll.zip");
            assemblyNames.Add("changeanddeletiontooling", "costura.changeanddeletiontooling.dll.zip");
            assemblyNames.Add("dapper", "costura.dapper.dll.zip");
            // Serves the satellite resource assembly: a request for the task scheduler resources
            // with culture de builds the key de.microsoft.win32.taskscheduler.resources and lands
            // here.
            assemblyNames.Add("de.microsoft.win32.taskscheduler.resources", "costura.de.microsoft.win32.taskscheduler.resources.dll.zip");
            assemblyNames.Add("dynamicexpresso.core", "costura.dynamicexpresso.core.dll.zip");
            assemblyNames.Add("easynetq", "costura.easynetq.dll.zip");
            assemblyNames.Add("entityframework", "costura.entityframework.dll.zip");
            assemblyNames.Add("entityframework.metadata", "costura.entityframework.metadata.dll.zip");
            assemblyNames.Add("es.microsoft.win32.taskscheduler.resources", "costura.es.microsoft.win32.taskscheduler.resources.dll.zip");
            assemblyNames.Add("fluentftp", "costura.fluentftp.dll.zip");
            assemblyNames.Add("fr.microsoft.win32.taskscheduler.resources", "costura.fr.microsoft.win32.taskscheduler.resources.dll.zip");
            assemblyNames.Add("gnetlogger", "costura.gnetlogger.dll.zip");
            symbolNames.Add("gnetlogger", "costura.gnetlogger.pdb.zip");
            assemblyNames.Add("humanizer", "costura.humanizer.dll.zip");
            symbolNames.Add("humanizer", "costura.humanizer.pdb.zip");
            assemblyNames.Add("privinia.core.apiclient", "costura.privinia.core.apiclient.dll.zip");
            symbolNames.Add("privinia.core.apiclient", "costura.privinia.core.apiclient.pdb.zip");
            assemblyNames.Add("privinia.core.connectorservice.common", "costura.privinia.core.connectorservice.common.dll.zip");
            symbolNames.Add("privinia.core.connectorservice.common", "costura.privinia.core.connectorservice.common.pdb.zip");
            assemblyNames.Add("privinia.core", "costura.privinia.core.dll.zip");
            symbolNames.Add("privinia.core", "costura.privinia.core.pdb.zip");
            assemblyNames.Add("it.microsoft.win32.taskscheduler.resources", "costura.it.microsoft.win32.taskscheduler.resources.dll.zip");
            assemblyNames.Add("log4net", "costura.log4net.dll.zip");
            assemblyNames.Add("microsoft.applicationinsights", "costura.microsoft.applicationinsights.dll.zip");
            symbolNames.Add("microsoft.applicationinsights", "costura.microsoft.applicationinsights.pdb.zip");
            assemblyNames.Add("microsoft.aspnet.identity.core", "costura.microsoft.aspnet.identity.core.dll.zip");
            assemblyNames.Add("microsoft.aspnet.identity.entityframework", "costura.microsoft.aspnet.identity.entityframework.dll.zip");
            assemblyNames.Add("microsoft.aspnet.signalr.client", "costura.microsoft.aspnet.signalr.client.dll.zip");
            symbolNames.Add("microsoft.aspnet.signalr.client", "costura.microsoft.aspnet.signalr.client.pdb.zip");
            assemblyNames.Add("microsoft.azure.documentdb.core", "costura.microsoft.azure.documentdb.core.dll.zip");
            assemblyNames.Add("microsoft.codeanalysis.csharp", "costura.microsoft.codeanalysis.csharp.dll.zip");
            assemblyNames.Add("microsoft.codeanalysis.csharp.scripting", "costura.microsoft.codeanalysis.csharp.scripting.dll.zip");
            assemblyNames.Add("microsoft.codeanalysis", "costura.microsoft.codeanalysis.dll.zip");
            assemblyNames.Add("microsoft.codeanalysis.scripting", "costura.microsoft.codeanalysis.scripting.dll.zip");
            assemblyNames.Add("microsoft.entityframeworkcore.abstractions", "costura.microsoft.entityframeworkcore.abstractions.dll.zip");
            assemblyNames.Add("microsoft.entityframeworkcore", "costura.microsoft.entityframeworkcore.dll.zip");
            assemblyNames.Add("microsoft.entityframeworkcore.relational", "costura.microsoft.entityframeworkcore.relational.dll.zip");
            assemblyNames.Add("microsoft.entityframeworkcore.sqlserver", "costura.microsoft.entityframeworkcore.sqlserver.dll.zip");
            assemblyNames.Add("microsoft.extensions.caching.abstractions", "costura.microsoft.extensions.caching.abstractions.dll.zip");
            assemblyNames.Add("microsoft.extensions.caching.memory", "costura.microsoft.extensions.caching.memory.dll.zip");
            assemblyNames.Add("microsoft.extensions.configuration.abstractions", "costura.microsoft.extensions.configuration.abstractions.dll.zip");
            assemblyNames.Add("microsoft.extensions.dependencyinjection.abstractions", "costura.microsoft.extensions.dependencyinjection.abstractions.dll.zip");
            assemblyNames.Add("microsoft.extensions.dependencyinjection", "costura.microsoft.extensions.dependencyinjection.dll.zip");
            assemblyNames.Add("microsoft.extensions.http", "costura.microsoft.extensions.http.dll.zip");
            assemblyNames.Add("microsoft.extensions.logging.abstractions", "costura.microsoft.extensions.logging.abstractions.dll.zip");
            assemblyNames.Add("microsoft.extensions.logging", "costura.microsoft.extensions.logging.dll.zip");
            assemblyNames.Add("microsoft.extensions.options", "costura.microsoft.extensions.options.dll.zip");
            assemblyNames.Add("microsoft.extensions.primitives", "costura.microsoft.extensions.primitives.dll.zip");
            assemblyNames.Add("microsoft.owin", "costura.microsoft.owin.dll.zip");
            assemblyNames.Add("microsoft.owin.host.httplistener", "costura.microsoft.owin.host.httplistener.dll.zip");
            assemblyNames.Add("microsoft.owin.hosting", "costura.microsoft.owin.hosting.dll.zip");
            assemblyNames.Add("microsoft.win32.primitives", "costura.microsoft.win32.primitives.dll.zip");
            assemblyNames.Add("microsoft.win32.taskscheduler", "costura.microsoft.win32.taskscheduler.dll.zip");
            assemblyNames.Add("netstandard", "costura.netstandard.dll.zip");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.zip");
            assemblyNames.Add("newtonsoft.json.schema", "costura.newtonsoft.json.schema.dll.zip");
            assemblyNames.Add("owin", "costura.owin.dll.zip");
            assemblyNames.Add("polly", "costura.polly.dll.zip");
            assemblyNames.Add("polly.extensions.http", "costura.polly.extensions.http.dll.zip");
            assemblyNames.Add("rabbitmq.client", "costura.rabbitmq.client.dll.zip");
            assemblyNames.Add("remotion.linq", "costura.remotion.linq.dll.zip");
            assemblyNames.Add("velrilin.core", "costura.velrilin.core.dll.zip");
            symbolNames.Add("velrilin.core", "costura.velrilin.core.pdb.zip");
            assemblyNames.Add("sqlgenerator", "costura.sqlgenerator.dll.zip");
            symbolNames.Add("sqlgenerator", "costura.sqlgenerator.pdb.zip");
            assemblyNames.Add("system.buffers", "costura.system.buffers.dll.zip");
            assemblyNames.Add("system.collections.immutable", "costura.system.collections.immutable.dll.zip");
            assemblyNames.Add("system.collections.nongeneric", "costura.system.collections.nongeneric.dll.zip");
            assemblyNames.Add("system.collections.specialized", "costura.system.collections.specialized.dll.zip");
            assemblyNames.Add("system.componentmodel.annotations", "costura.system.componentmodel.annotations.dll.zip");
            assemblyNames.Add("system.data.sqlite", "costura.system.data.sqlite.dll.zip");
            assemblyNames.Add("system.diagnostics.diagnosticsource", "costura.system.diagnostics.diagnosticsource.dll.zip");
            assemblyNames.Add("system.diagnostics.tracesource", "costura.system.diagnostics.tracesource.dll.zip");
            assemblyNames.Add("system.interactive.async", "costura.system.interactive.async.dll.zip");
            assemblyNames.Add("system.memory", "costura.system.memory.dll.zip");
            assemblyNames.Add("system.net.http", "costura.system.net.http.dll.zip");
            assemblyNames.Add("system.net.http.formatting", "costura.system.net.http.formatting.dll.zip");
            assemblyNames.Add("system.net.nameresolution", "costura.system.net.nameresolution.dll.zip");
            assemblyNames.Add("system.net.networkinformation", "costura.system.net.networkinformation.dll.zip");
            assemblyNames.Add("system.net.security", "costura.system.net.security.dll.zip");
            assemblyNames.Add("system.net.sockets", "costura.system.net.sockets.dll.zip");
            assemblyNames.Add("system.numerics.vectors", "costura.system.numerics.vectors.dll.zip");
            assemblyNames.Add("system.reflection.metadata", "costura.system.reflection.metadata.dll.zip");
            assemblyNames.Add("system.runtime.compilerservices.unsafe", "costura.system.runtime.compilerservices.unsafe.dll.zip");
            assemblyNames.Add("system.runtime.interopservices.runtimeinformation", "costura.system.runtime.interopservices.runtimeinformation.dll.zip");
            assemblyNames.Add("system.runtime.serialization.primitives", "costura.system.runtime.serialization.primitives.dll.zip");
            assemblyNames.Add("system.security.cryptography.algorithms", "costura.system.security.cryptography.algorithms.dll.zip");
            assemblyNames.Add("system.security.cryptography.encoding", "costura.system.security.cryptography.encoding.dll.zip");
            assemblyNames.Add("system.security.cryptography.primitives", "costura.system.security.cryptography.primitives.dll.zip");
            assemblyNames.Add("system.security.cryptography.x509certificates", "costura.system.security.cryptography.x509certificates.dll.zip");
            assemblyNames.Add("system.security.securestring", "costura.system.security.securestring.dll.zip");
            assemblyNames.Add("system.threading.tasks.dataflow", "costura.system.threading.tasks.dataflow.dll.zip");
            assemblyNames.Add("system.valuetuple", "costura.system.valuetuple.dll.zip");
            assemblyNames.Add("system.web.http", "costura.system.web.http.dll.zip");
            assemblyNames.Add("system.web.http.owin", "costura.system.web.http.owin.dll.zip");
            assemblyNames.Add("taskschedulerengine", "costura.taskschedulerengine.dll.zip");
            assemblyNames.Add("topshelf", "costura.topshelf.dll.zip");
            assemblyNames.Add("topshelf.log4net", "costura.topshelf.log4net.dll.zip");
            // The prefix keeps its mixed case because the key is built from CultureInfo.Name,
            // which for this culture is zh-CN, while only the simple name part is lowercased.
            assemblyNames.Add("zh-CN.microsoft.win32.taskscheduler.resources", "costura.zh-CN.microsoft.win32.taskscheduler.resources.dll.zip");
        }

        /// <summary>
        /// Must be called before code touches any type from an embedded assembly, since the event
        /// fires only after normal probing fails. Each call subscribes one more handler.
        /// </summary>
        public static void Attach()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => ResolveAssembly(e.Name);
        }

        /// <summary>
        /// Returns the assembly for a full display name such as "Newtonsoft.Json, Version=...,
        /// Culture=neutral, PublicKeyToken=...", or null so the runtime reports the load failure.
        /// It tries, in order, the failure cache, the already loaded assemblies, the embedded
        /// resources and, for a retargetable name, the runtime's own loader.
        /// </summary>
        public static Assembly ResolveAssembly(string assemblyName)
        {
            // The key is the raw string, so the same assembly asked for with a different display
            // string, such as another version, is searched again.
            if (nullCache.ContainsKey(assemblyName))
            {
                return null;
            }

            var requestedAssemblyName = new AssemblyName(assemblyName);

            // Checked before the resources so that a repeat request for an embedded assembly gets
            // the instance already loaded, instead of loading the bytes a second time and
            // producing a second copy with distinct types.
            var assembly = ReadExistingAssembly(requestedAssemblyName);
            if (assembly != null)
            {
                return assembly;
            }

            assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                // Recorded before the fallback load, so if Assembly.Load raises this event again
                // with the same string, the cache returns null at once instead of recursing.
                nullCache.Add(assemblyName, true);
                // Only a name whose flags equal Retargetable and nothing else is passed to the
                // runtime's binder by name; every other unmatched name returns null.
                if (requestedAssemblyName.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        /// <summary>
        /// Turns a null culture into the empty string, which is also the Name of the invariant
        /// culture, so a name with no culture and one with Culture=neutral compare equal.
        /// </summary>
        private static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var loadedAssembly in loadedAssemblies)
            {
                var assemblyName = loadedAssembly.GetName();
                if (string.Equals(assemblyName.Name, name.Name, StringComparison
                    .InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return loadedAssembly;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps reading until Read returns 0 and writes only the count read on each pass, since
        /// Read may fill less than the 81920-byte buffer.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int count;
            while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, count);
            }
        }

        /// <summary>
        /// For a name ending in .zip, inflates the raw deflate data into a MemoryStream and
        /// disposes the resource and inflater streams on the way out; the caller owns the returned
        /// stream. Any other name returns the resource stream itself. Every value in the two maps
        /// ends in .zip, so lookups through them always take the first branch.
        /// </summary>
        private static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            if (fullname.EndsWith(".zip"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    // Not wrapped in using, because it is the return value and must outlive this
                    // method.
                    var memoryStream = new MemoryStream();
                    CopyTo(deflateStream, memoryStream);
                    // After CopyTo the position sits at the end, so it is rewound for ReadStream
                    // to start at the first inflated byte.
                    memoryStream.Position = 0;

                    return memoryStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Returns null when the key has no mapping; callers read that as "not embedded" or "no
        /// symbols".
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        /// <summary>
        /// Sizes the buffer from stream.Length, so it needs a stream that reports its length, as
        /// the MemoryStream from LoadStream does.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            var block = new byte[stream.Length];
            stream.Read(block, 0, block.Length);
            return block;
        }

        /// <summary>
        /// Builds the lookup key from the parsed name: the simple name in lowercase, with
        /// CultureInfo.Name and a dot in front when that name is non-empty. For example,
        /// System.Data.SQLite with neutral culture has an empty culture name and gives
        /// system.data.sqlite. Returns null without looking at symbols when the assembly key is not
        /// mapped.
        /// </summary>
        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var assemblyName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                assemblyName = $"{requestedAssemblyName.CultureInfo.Name}.{assemblyName}";
            }

            byte[] assemblyData;
            // A using statement accepts a null resource, so the null check inside can return
            // before any read.
            using (var stream = LoadStream(assemblyNames, assemblyName))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            using (var stream = LoadStream(symbolNames, assemblyName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    // Loading the symbol image with the assembly bytes lets stack traces from that
                    // assembly carry file and line information.
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            // Reached when the assembly has no mapped symbol resource.
            return Assembly.Load(assemblyData);
        }
    }
}
