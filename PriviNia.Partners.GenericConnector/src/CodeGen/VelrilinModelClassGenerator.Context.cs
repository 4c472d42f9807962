using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Connector.Roslyn;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public partial class VelrilinModelClassGenerator
    {
        /// <summary>
        /// Name of the generated context class, one per generated assembly.
        /// </summary>
        public const string DbContextClassName = "GenericConnectorSdbContext";

        /// <summary>
        /// The service database context of the generated entities: it reaches the same database as
        /// <see cref="GenericConnectorContext"/>, where the processor creates their tables, and has
        /// one DbSet per entity so the record upserter and the synchronizer's relationships find it.
        /// </summary>
        protected CSharpClass GetDbContextClass(IEnumerable<CSharpClass> modelClasses)
        {
            var dbSets = modelClasses.Select(c => new CSharpProperty(c.Name, new CSharpGenericTypeReference(typeof(DbSet<>).ToTypeReference(), c.ToTypeReference())));

            return new CSharpClass(this.Namespace, DbContextClassName, typeof(SdbContextBase).ToTypeReference(),
                properties: dbSets,
                constructors: new[] { new CSharpConstructor(AccessibiltyModifier.Public, null, new CSharpValue[] { new CSharpConstantValue("GenericConnectorSdb") }) });
        }
    }
}
