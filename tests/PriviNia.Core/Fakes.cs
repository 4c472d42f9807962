/*
 * Minimal in-memory implementations of core interfaces that tests pass in place of the real
 * connector and database services. Each returns fixed values given at construction, or the same
 * object for several views, so assertions can predict output exactly. PartsTableMetadata derives
 * column metadata from an entity type by reflection and serves as its own metadata provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Autofac;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.Rules;

namespace PriviNia.Tests.PriviNiaCore
{
    /// <summary>
    /// Wraps one Organization. GetOrganizationId reads its Id, so a null organization makes that
    /// call throw.
    /// </summary>
    public class OrganizationContext : IOrganizationContext
    {
        private readonly Organization _organization;
        public OrganizationContext(Organization organization) => _organization = organization;
        public Organization GetOrganization() => _organization;
        public int GetOrganizationId() => _organization.Id;
    }

    /// <summary>A job as the connector hands it to a service runner.</summary>
    public class JobContext : IServiceJobContext
    {
        public ServiceConfigurationBase ServiceConfiguration { get; set; } = new ServiceConfigurationBase();
        public ILifetimeScope Scope { get; set; }
        /// <summary>
        /// A fresh Guid per instance, fixed for the context's lifetime.
        /// </summary>
        public Guid JobId { get; } = Guid.NewGuid();
        /// <summary>
        /// These three views all return the same ServiceConfiguration object, so replacing it
        /// changes all of them at once.
        /// </summary>
        public IConfigurable ConfigurationProvider => ServiceConfiguration;
        public IOrganizationContext OrganizationContext => ServiceConfiguration;
        public IServiceContext ServiceContext => ServiceConfiguration;
        public IConfigurable JobRunConfigurationProvider { get; set; }
        public IConfigurable JobSystemConfigurationProvider { get; set; }
        public IConfigurableConnection JobConnectionConfigurationProvider { get; set; }
        /// <summary>
        /// A direct cast, so a scope that is not an IContainer throws InvalidCastException; a null
        /// Scope returns null.
        /// </summary>
        public IContainer GetContainer() => (IContainer) Scope;
        public ILifetimeScope GetLifetimeScope() => Scope;
    }

    public class ValidationContext : IValidationContext
    {
        private readonly Dictionary<string, object> _parameters;
        public ValidationContext(Dictionary<string, object> parameters) => _parameters = parameters;
        public IReadOnlyDictionary<string, object> Parameters => _parameters;
        /// <summary>
        /// A missing name throws KeyNotFoundException, and the generic form throws
        /// InvalidCastException when the stored value has another type.
        /// </summary>
        public object Parameter(string parameterName) => _parameters[parameterName];
        public T Parameter<T>(string parameterName) => (T) _parameters[parameterName];
        /// <summary>
        /// Always null, so validators under test must not rely on an organization.
        /// </summary>
        public IOrganizationContext OrganizationContext => null;
    }

    /// <summary>Maps every property to a column of the same name in [Sdb].[dbo].[Parts], keyed on Id.</summary>
    public class PartsTableMetadata : ITableMetadata, ITableMetadataProvider
    {
        /// <summary>
        /// Keys are kept as given, in order, with no check that they exist on the type.
        /// </summary>
        public PartsTableMetadata(Type entityType, params string[] primaryKeys)
        {
            EntityType = entityType;
            PrimaryKeyColumnNames = primaryKeys;
        }

        public Type EntityType { get; }
        public string SchemaName => "dbo";
        public string DatabaseName => "Sdb";
        public string TableName => "Parts";
        public string[] PrimaryKeyColumnNames { get; }
        /// <summary>
        /// Returns null for a name with no public property or one marked NotMapped. Otherwise the
        /// column takes the property's name and type, e.g. Qty maps to column "Qty" of int.
        /// </summary>
        public ITableColumnMetadata GetColumnInfo(string propertyName) =>
            EntityType.GetProperty(propertyName) is var p && p != null && !Attribute.IsDefined(p, typeof(NotMappedAttribute))
                ? new TableColumnMetadata(p.Name, p.Name, p.PropertyType) : null;
        /// <summary>
        /// Lists every public property through the single-name overload, dropping NotMapped ones.
        /// </summary>
        public ITableColumnMetadata[] GetColumnInfo() => EntityType.GetProperties().Select(p => GetColumnInfo(p.Name)).Where(c => c != null).ToArray();
        /// <summary>
        /// Ignores the requested type and returns this instance.
        /// </summary>
        public ITableMetadata GetTableMetadata(Type type) => this;
    }
}
