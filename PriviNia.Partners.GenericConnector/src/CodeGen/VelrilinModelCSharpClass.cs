/*
 * Represents one generated entity class. It adds [Table] when a table name is given, implements
 * IServiceDatabaseObject, and appends one property per property of that interface after the
 * schema-derived properties. Among these, ServiceDbId is marked [Key].
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Connector.Core;
using System.Reflection;
using Connector.Roslyn;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using PriviNia.Core.ApiSystemModels;
using ConnectorTable = Connector.Core.ITable;
using PriviNia.Core.ServiceDatabase;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public class VelrilinModelCSharpClass : CSharpClass
    {
        /// <summary>
        /// A null or whitespace value suppresses the Table attribute.
        /// </summary>
        public string TableName { get; }

        public VelrilinModelCSharpClass(string @namespace, string name, string tableName, IEnumerable<CSharpProperty> properties)
            : base(@namespace, name, properties: properties)
        {
            this.TableName = tableName;
        }

        /// <summary>
        /// Schema properties come first, then the interface properties. Defaults are rebuilt on
        /// every enumeration.
        /// </summary>
        public override IEnumerable<CSharpProperty> Properties
        {
            get
            {
                foreach (var property in base.Properties)
                    yield return property;

                foreach (var property in this.GetDefaultSdbProperties())
                    yield return property;
            }
        }

        public override IEnumerable<CSharpAttribute> Attributes
        {
            get
            {
                // The Table attribute is emitted before any inherited attributes.
                if (!string.IsNullOrWhiteSpace(this.TableName))
                    yield return new CSharpAttribute(typeof(TableAttribute).ToTypeReference(), new CSharpConstantValue(this.TableName));

                var baseAttributes = base.Attributes;

                if (baseAttributes != null)
                {
                    foreach (var row in baseAttributes)
                        yield return row;
                }
            }
        }

        /// <summary>
        /// Yields only IServiceDatabaseObject; interfaces from the base class are not included.
        /// </summary>
        public override IEnumerable<CSharpTypeReference> Implements
        {
            get
            {
                yield return typeof(IServiceDatabaseObject).ToTypeReference();
            }
        }

        protected IEnumerable<CSharpProperty> GetDefaultSdbProperties()
        {
            // Reflection on an interface type returns only the properties it declares itself, not
            // those of interfaces it extends.
            var properties = typeof(IServiceDatabaseObject).GetProperties();

            foreach (var property in properties)
            {
                // Only ServiceDbId gets KeyAttribute, and every other property gets an empty
                // attribute list.
                CSharpAttribute[] attributes = property.Name == nameof(IServiceDatabaseObject.ServiceDbId) ? new[] { new CSharpAttribute(typeof(KeyAttribute).ToTypeReference()) } : new CSharpAttribute[] { };
                yield return new CSharpProperty(property.Name, property.PropertyType.ToTypeReference(), attributes);
            }
        }
    }
}
