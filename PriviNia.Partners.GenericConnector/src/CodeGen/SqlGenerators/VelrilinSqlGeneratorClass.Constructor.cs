using Connector.Roslyn;
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators
{
    public partial class VelrilinSqlGeneratorClass
    {
        /// <summary>
        /// (int serviceId, int organizationId, SyncOptions syncOptions), handed to the relationship
        /// base: the synchronizer creates each generated class with these three values.
        /// </summary>
        private static CSharpConstructor GetConstructor()
        {
            return new CSharpConstructor(AccessibiltyModifier.Public,
                new[]
                {
                    new CSharpParameter("serviceId", typeof(int).ToTypeReference()),
                    new CSharpParameter("organizationId", typeof(int).ToTypeReference()),
                    new CSharpParameter("syncOptions", typeof(SyncOptions).ToTypeReference())
                },
                new CSharpValue[] { new CSharpReferenceValue("serviceId"), new CSharpReferenceValue("organizationId"), new CSharpReferenceValue("syncOptions") });
        }
    }
}
