/*
 * Turns data schemata into generated entity classes. Each schema becomes a
 * VelrilinModelCSharpClass named after the schema, bound to its table name, with one property per
 * schema field. GetClasses yields the class from GetDbContextClass first, then the models. While
 * creating each property, the generator resolves that schema's unique identifier fields and tags
 * matching properties with UniqueIdentifierAttribute, adding CanBeNull=true for names that end in
 * '?'.
 */
using System.Collections.Generic;
using System.Linq;
using Connector;
using Connector.Core;
using Connector.Roslyn;
using PriviNia.Core.ApiSystemModels;
using System.Data.Entity.ModelConfiguration;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public partial class VelrilinModelClassGenerator
    {
        public string Namespace { get; }

        public VelrilinAssemblyGeneratorConfiguration Config { get; }

        public IDataSchema[] DataSchemata { get; }

        public VelrilinModelClassGenerator(string @namespace, VelrilinAssemblyGeneratorConfiguration config, IDataSchema[] dataSchemata)
        {
            // The schema array and the namespace are validated; the configuration is stored as
            // given.
            if (dataSchemata == null)
                throw new System.ArgumentNullException(nameof(dataSchemata));

            if (string.IsNullOrWhiteSpace(@namespace))
                throw new System.ArgumentException("Value cannot be null or whitespace.", nameof(@namespace));

            this.Namespace = @namespace;
            this.Config = config;
            this.DataSchemata = dataSchemata;
        }

        public IEnumerable<CSharpClass> GetClasses()
        {
            // Materialised once, so the context class receives the same model instances that are
            // yielded afterwards.
            var classes = this.GetVelrilinModels().ToArray();

            yield return this.GetDbContextClass(classes);

            foreach (var row in classes)
                yield return row;
        }

        protected IEnumerable<CSharpClass> GetVelrilinModels()
        {
            foreach (var schema in this.DataSchemata)
            {
                // Select is lazy, so CreateCSharpProperty runs when the class enumerates its
                // properties, not here.
                var properties = schema.Fields.Select(f => this.CreateCSharpProperty(schema, f));
                var entityClass = new VelrilinModelCSharpClass(this.Namespace, schema.Name, schema.TableName, properties);
                yield return entityClass;
            }
        }

        class UniqueField
        {
            public string FieldName;
            public bool CanBeNull;
        }

        /// <summary>
        /// Example: ["Id", "Code?"] gives Id with CanBeNull false and Code with CanBeNull true.
        /// </summary>
        private List<UniqueField> ParseUniqueFieldsForNullable(string[] uniqueIdFields)
        {
            var fields = new List<UniqueField>();
            foreach(string f in uniqueIdFields)
            {
                var uniqueField = new UniqueField();

                // Allow the field name to use '?' at the end if the field can be null
                if (f.Trim().EndsWith("?"))
                {
                    uniqueField.FieldName = f.Remove(f.Length - 1);
                    uniqueField.CanBeNull = true;
                }
                else
                {
                    uniqueField.FieldName = f;
                    uniqueField.CanBeNull = false;
                }

                fields.Add(uniqueField);
            }

            return fields;
        }

        public CSharpProperty CreateCSharpProperty(IDataSchema schema, IDataSchemaField dataField)
        {
            // Resolution order: the model configuration whose ObjectName equals the schema name,
            // then DefaultUniqueIdentifierFields, then an empty array. Parsing therefore never
            // receives null.
            string[] uniqueIdFields = this.Config.ModelConfigurations?.SingleOrDefault(s => s.ObjectName == schema.Name)?.UniqueIdentifierFields ?? this.Config.DefaultUniqueIdentifierFields ?? new string[]{};

            // Parse out any fields with '?' at the end which indicates the user wants it to be a nullable field
            var uniqueIdFieldsParsed = this.ParseUniqueFieldsForNullable(uniqueIdFields);
            // Matching is exact and case-sensitive against the field name after the '?' has been
            // removed.
            bool unique = uniqueIdFieldsParsed.Select(u => u.FieldName).Contains(dataField.Name);
            
            // See if the field is in the unique fields list
            if (unique)
            {
                // If so, determine if the field can be null
                if (uniqueIdFieldsParsed.Single(u => u.FieldName == dataField.Name).CanBeNull)
                {
                    // The argument text CanBeNull=true is passed as a reference value.
                    return new CSharpProperty(dataField.Name, dataField.Type.ToTypeReference(), new[] {
                        new CSharpAttribute(typeof(UniqueIdentifierAttribute).ToTypeReference(), new CSharpValue[] { new CSharpReferenceValue("CanBeNull=true") })
                    });
                }
                
                return new CSharpProperty(dataField.Name, dataField.Type.ToTypeReference(), new[] {
                    new CSharpAttribute(typeof(UniqueIdentifierAttribute).ToTypeReference(), new CSharpValue[] { })
                });
            }

            
            // Fields not listed as unique get a plain property with no attributes.
            return new CSharpProperty(dataField.Name, dataField.Type.ToTypeReference());
        }
    }
}
