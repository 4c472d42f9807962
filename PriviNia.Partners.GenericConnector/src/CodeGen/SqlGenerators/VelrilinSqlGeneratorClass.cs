/*
 * Builds the C# source of one generated relationship class for a mapping configuration. The class
 * derives from ConformedToSdbRelationship or SdbToConformedRelationship, closed over the two model
 * types, and has a single public void method, DefineObjectRelationship. That method's body is a
 * list of statement strings. It holds every join declaration first, each followed by the Conformed
 * and Sdb table variables it maps to, and then one DestinationField definition per field mapping.
 * All helpers are static because the language only allows static calls inside the base constructor
 * arguments, before the instance exists.
 */
using PriviNia.Core.SqlGenerator;
using System;
using System.Collections.Generic;
using System.Linq;
using Connector.Roslyn;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.GenericConnector.ConfigModels;

namespace PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators
{
    public partial class VelrilinSqlGeneratorClass : CSharpClass
    {
        /// <summary>
        /// The class name, base type and method list are all derived from the arguments before the
        /// base constructor runs.
        /// </summary>
        public VelrilinSqlGeneratorClass(string @namespace, CSharpTypeReference serviceDatabaseType,
            CSharpTypeReference conformedType, Direction direction, MappingConfiguration mappingConfiguration)
            : base(@namespace, GetName(serviceDatabaseType, conformedType, mappingConfiguration), GetType(serviceDatabaseType, conformedType, direction),
                constructors: new[] { GetConstructor() },
                methodOptions: GetMethods(mappingConfiguration.MappingFieldConfigurations, mappingConfiguration.MappingJoinConfigurations))
        {
        }

        /// <summary>
        /// Example: Sdb type Employee, Conformed type Worker, direction SdbToConformed and hash 42
        /// give SdbEmployeeToConformedWorker_42.
        /// </summary>
        private static string GetName(CSharpTypeReference serviceDatabaseType, CSharpTypeReference conformedType, MappingConfiguration mappingConfiguration)
        {
            var direction = mappingConfiguration.Direction;
            // The suffix is the hash code of this configuration instance, so it can differ between
            // runs; read unsigned, so a negative one puts no '-' into the class name.
            var hashcode = "_" + unchecked((uint) mappingConfiguration.GetHashCode()).ToString();
            // The name takes its direction from the configuration itself. Any value other than
            // ConformedToServiceDatabase gets the Sdb-first form.
            if (direction == Direction.ConformedToServiceDatabase)
                return "Conformed" + conformedType.Name + "ToSdb" + serviceDatabaseType.Name + hashcode;

            return "Sdb" + serviceDatabaseType.Name + "ToConformed" + conformedType.Name + hashcode;
        }

        /// <summary>
        /// The generic arguments follow the direction. Conformed-to-Sdb yields
        /// ConformedToSdbRelationship&lt;conformed, sdb&gt;, and otherwise
        /// SdbToConformedRelationship&lt;sdb, conformed&gt;.
        /// </summary>
        private static CSharpTypeReference GetType(CSharpTypeReference serviceDatabaseType, CSharpTypeReference conformedType, Direction direction)
        {
            if (direction == Direction.ConformedToServiceDatabase)
                return new CSharpGenericTypeReference(typeof(ConformedToSdbRelationship<,>).ToTypeReference(), conformedType, serviceDatabaseType);

            return new CSharpGenericTypeReference(typeof(SdbToConformedRelationship<,>).ToTypeReference(), serviceDatabaseType, conformedType);
        }

        /// <summary>
        /// Exactly one method is generated, and it carries every join and field statement.
        /// </summary>
        private static IEnumerable<CSharpMethod> GetMethods(MappingFieldConfiguration[] fieldConfigurations, MappingJoinConfiguration[] joinConfigurations)
        {
            return new[]
            {
                new CSharpMethod("DefineObjectRelationship", CSharpTypeReference.Void,
                    new MethodBodyOptions(true,
                        AccessibiltyModifier.Public
                    ), GetOperations(fieldConfigurations, joinConfigurations))
            };
        }

        private static IEnumerable<CSharpOperation> GetOperations(MappingFieldConfiguration[] fieldConfigurations, MappingJoinConfiguration[] joinConfigurations)
        {
            // Joins come first because field definitions may name join variables, or their _Type
            // variables, as source tables, so those variables must be declared earlier in the
            // body.
            var joinStatements = GetOperationsFromJoinConfigurations(joinConfigurations).ToList();

            joinStatements.AddRange(GetOperationsFromFieldConfigurations(fieldConfigurations));
            return joinStatements.AsReadOnly();
        }

        private static IEnumerable<CSharpOperation> GetOperationsFromJoinConfigurations(MappingJoinConfiguration[] joinConfigurations)
        {
            // if there are no joins at all, just return
            if (joinConfigurations == null)
                yield break;

            foreach (var join in joinConfigurations)
            {
                // first, create the join statement, like:
                // var joinTableName = LeftJoin<JoinTableType>().On(joinsToTableNames[0], joinsToTableNames[1], ..., join Expression);
                var joinTableName = join.Name;
                // Only JoinType.Left gives LeftJoin, and every other value gives InnerJoin.
                var joinType = join.JoinType == JoinType.Left ? "LeftJoin" : "InnerJoin";
                var joinTableType = join.TableType;
                var joinsToTableNames = join.JoinsToTableNames;
                var joinExpression = join.JoinExpression;
                // Example: Name "cc", TableType "X.CostCenter", JoinsToTableNames ["SourceTable"]
                // and expression "(c, s) => c.Id == s.CostCenter_Id" give var cc =
                // LeftJoin<X.CostCenter>().On(SourceTable, (c, s) => c.Id == s.CostCenter_Id).
                var joinStatement =
                    $"var {joinTableName} = {joinType}<{joinTableType}>().On({string.Join(", ", joinsToTableNames)}, {joinExpression})";
                yield return new CSharpOperation(joinStatement);

                // A null list adds nothing, and blank entries are skipped. Each remaining type
                // adds one variable derived from the join variable.
                if (join.ConformedTypeName != null)
                {
                    foreach (string conformedName in join.ConformedTypeName)
                    {
                        // Conformed variables are emitted before Sdb variables, all immediately
                        // after their join.
                        if (string.IsNullOrWhiteSpace(conformedName))
                            continue;

                        // For example, "cc" and "PriviNia.Models.CostCenter" give the variable
                        // cc_CostCenter.
                        var conformedTableName = joinTableName + "_" + conformedName.Split('.').Last();
                        var conformedJoin = $"var {conformedTableName} = ConformedTableFor<{conformedName}>({joinTableName})";
                        yield return new CSharpOperation(conformedJoin);
                    }
                }

                if (join.SdbTypeName != null)
                {
                    foreach (string sdbTypeName in join.SdbTypeName)
                    {
                        if (string.IsNullOrWhiteSpace(sdbTypeName))
                            continue;
                            
                        // Only the last dot-separated segment is used. Two types sharing that
                        // segment would declare the same variable twice.
                        var sdbTableName = joinTableName + "_" + sdbTypeName.Split('.').Last();
                        var sdbJoin = $"var {sdbTableName} = SdbTableFor<{sdbTypeName}>({joinTableName})";
                        yield return new CSharpOperation(sdbJoin);
                    }
                }
            }
        }

        private static IEnumerable<CSharpOperation> GetOperationsFromFieldConfigurations(MappingFieldConfiguration[] fieldConfigurations)
        {
            foreach (var fieldConfiguration in fieldConfigurations)
            {
                // A null or empty SourceTables falls back to the single table SourceTable.
                string sourceTables = fieldConfiguration.SourceTables?.Any() == true ? string.Join(", ", fieldConfiguration.SourceTables) : "SourceTable";
                // Example: target Email, no source tables and expression s => s.HomeEmailAddress
                // give DestinationField(d => d.Email).From(SourceTable, s => s.HomeEmailAddress).
                var fieldDefinition = $"DestinationField(d => d.{fieldConfiguration.TargetColumnName}).From({sourceTables}, {fieldConfiguration.SourceExpression})";

                // The assignment is appended to the same statement text, so the flag is set on the
                // object that From returns.
                if (fieldConfiguration.FieldIsUsedInChangeCompare)
                    fieldDefinition += ".IsChangeCompareField = true";

                yield return new CSharpOperation(fieldDefinition);
            }
        }
    }
}
