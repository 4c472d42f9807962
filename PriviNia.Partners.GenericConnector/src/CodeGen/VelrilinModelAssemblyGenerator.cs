/*
 * Extends the base assembly generator so that generated model classes compile against Entity
 * Framework, the DataAnnotations schema attributes and the assembly holding AccountDbContext. The
 * same namespaces are added as usings.
 */
using System.Collections.Generic;
using System.Reflection;
using Connector.Roslyn;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using PriviNia.Core;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.RecordProcessor;
using System.Data.Entity;
using Connector;
using Connector.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators;
using Microsoft.Win32;

namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public class VelrilinModelAssemblyGenerator : CSharpAssemblyGenerator
    {
        /// <summary>
        /// A null configuration is rejected immediately.
        /// </summary>
        public VelrilinModelAssemblyGenerator(VelrilinAssemblyGeneratorConfiguration config)
        {
            if (config == null)
                throw new System.ArgumentNullException(nameof(config));

            this.Config = config;
        }

        public VelrilinAssemblyGeneratorConfiguration Config { get; }

        /// <summary>
        /// These assemblies come before the base references. The models use TableAttribute, and the
        /// context types live in the Entity Framework and AccountDbContext assemblies.
        /// </summary>
        protected override IEnumerable<Assembly> GetReferencedAssemblies()
        {
            yield return typeof(AccountDbContext).Assembly;
            yield return typeof(DbSet).Assembly;
            yield return typeof(System.ComponentModel.DataAnnotations.Schema.TableAttribute).Assembly;

            foreach (var assembly in base.GetReferencedAssemblies())
                yield return assembly;
        }

        /// <summary>
        /// Namespaces of IServiceDatabaseObject and UniqueIdentifierAttribute are added because
        /// generated models implement the former and may carry the latter.
        /// </summary>
        protected override IEnumerable<string> GetUsingNamespaces()
        {
            foreach (var ns in base.GetUsingNamespaces())
                yield return ns;

            yield return typeof(IServiceDatabaseObject).Namespace;
            yield return typeof(AccountDbContext).Namespace;
            yield return typeof(DbSet).Namespace;
            yield return typeof(UniqueIdentifierAttribute).Namespace;
        }
    }
}
