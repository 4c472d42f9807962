/*
 * Extends the shared C# assembly generator so that generated SQL generator code can compile
 * against the account data model, Entity Framework, SqlGenerator and the connector's own context.
 * References are yielded in order: these fixed assemblies first, then the base set, then any
 * extras passed to the constructor. Namespaces are the base ones followed by three more.
 */
using Connector.Roslyn;
using PriviNia.Core;
using SqlGenerator;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Reflection;

namespace PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators
{
    public class SqlGeneratorAssemblyGenerator : CSharpAssemblyGenerator
    {
        #region  Public Properties
        public Assembly[] AdditionalAssembiesToReference { get; }
        #endregion

        #region Constructor
        public SqlGeneratorAssemblyGenerator() : base() { }
        /// <summary>
        /// An explicitly null array is rejected; the parameterless constructor leaves the extras
        /// null instead, which GetReferencedAssemblies allows for.
        /// </summary>
        public SqlGeneratorAssemblyGenerator(params Assembly[] additionalAssembiesToReference)
            : base()
        {
            if (additionalAssembiesToReference == null)
            {
                throw new ArgumentNullException("additionalAssembiesToReference");
            }

            this.AdditionalAssembiesToReference = additionalAssembiesToReference;
        }
        #endregion

        protected override IEnumerable<Assembly> GetReferencedAssemblies()
        {
            yield return typeof(AccountDbContext).Assembly;
            yield return typeof(DbSet).Assembly;
            yield return typeof(ITable).Assembly;
            yield return typeof(GenericConnectorContext).Assembly;
            yield return typeof(System.ComponentModel.DataAnnotations.Schema.TableAttribute).Assembly;

            foreach (var assm in base.GetReferencedAssemblies()) yield return assm;
            // Null only when the parameterless constructor was used.
            if (AdditionalAssembiesToReference != null) foreach (var assm in AdditionalAssembiesToReference) yield return assm;
        }

        protected override IEnumerable<string> GetUsingNamespaces()
        {
            foreach (var ns in base.GetUsingNamespaces()) yield return ns;
            yield return typeof(PriviNia.Core.ServiceDatabase.IServiceDatabaseObject).Namespace;
            yield return typeof(AccountDbContext).Namespace;
            yield return typeof(DbSet).Namespace;
        }
    }
}
