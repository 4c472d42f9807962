/*
 * Turns mapping configurations into generated C# classes. Each configuration names a conformed
 * type, looked up by simple or full name among the types of the AccountDbContext assembly, and a
 * service-database model class, looked up by name among the supplied model classes. The pair, the
 * target namespace, the direction and the configuration itself go into one generated SQL generator
 * class per configuration. A missing name on either side throws InvalidOperationException.
 */
using Connector.Roslyn;
using PriviNia.Core;
using PriviNia.Partners.GenericConnector.ConfigModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators
{
    public class SqlGeneratorClassGenerator
    {
        public string Namespace { get; }
        public MappingConfiguration[] MappingConfigurations { get; }
        public IEnumerable<CSharpClass> ModelClasses { get; }

        /// <summary>
        /// Only the namespace is validated; null mappings or model classes surface later, when
        /// GetClasses is called or its result is enumerated.
        /// </summary>
        public SqlGeneratorClassGenerator(string @namespace, MappingConfiguration[] mappingConfigurations, IEnumerable<CSharpClass> modelClasses)
        {
            if (string.IsNullOrWhiteSpace(@namespace)) { throw new ArgumentException("Value cannot be null or whitespace.", nameof(@namespace)); }
            this.Namespace = @namespace;

            this.MappingConfigurations = mappingConfigurations;
            this.ModelClasses = modelClasses;
        }

        public IEnumerable<CSharpClass> GetClasses()
        {
            // Lazy: GenerateClass runs while the result is enumerated, and again on each
            // enumeration, so lookup errors appear then and not here.
            return MappingConfigurations.Select(GenerateClass);
        }

        public static string MappingConfigurationAttributeName = "SqlGeneratorMappingConfigurationAttribute";
        public static string MappingConfigurationAttributeHashVoProperty = "MappingConfigurationHashCode";

        protected CSharpClass GenerateClass(MappingConfiguration config)
        {
            // SingleOrDefault throws if two types match, for example two types sharing a simple
            // name in different namespaces; giving the full name avoids that.
            var conformedType = typeof(AccountDbContext).Assembly.GetTypes().SingleOrDefault(t => t.Name == config.ConformedTypeName || t.FullName == config.ConformedTypeName);
            if (conformedType == null) { throw new InvalidOperationException("Config specifies conformed type name " + config.ConformedTypeName + " which does not exist."); }

            var sdbClass = ModelClasses.SingleOrDefault(c => c.Name == config.SdbTypeName);
            if (sdbClass == null) { throw new InvalidOperationException("Config specifies SDB type name " + config.SdbTypeName + " which does not exist."); }

            return new VelrilinSqlGeneratorClass(this.Namespace, sdbClass.ToTypeReference(), conformedType.ToTypeReference(), config.Direction, config);
        }
    }
}
