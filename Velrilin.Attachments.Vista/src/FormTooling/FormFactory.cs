/*
 * Builds a form object from its database definition inside a given transaction. LoadForm reads the
 * form row, then reads its property definitions. These merge metadata rows with the view's columns
 * from INFORMATION_SCHEMA. It then applies caller overrides, marks the company, identity and
 * natural-key columns, and finally builds a validation procedure for every property that names
 * one. The overrides for parameter strings are applied before the validation procedures are built,
 * so the procedures use the overridden mappings.
 */
using Dapper;
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public static class FormFactory
    {
        private static string FormQueryString
        {
            // Aliases the Form column as FormName so it also binds to a FormName member of the
            // mapped form type.
            get { return "SELECT Form FormName, * FROM dbo.vfDDFHShared(@formName)"; }
        }

        /// <summary>
        /// The SQL has two parts joined by UNION. The first takes view columns that have no
        /// metadata row and gives them Seq 2000 plus ordinal position; Req is 'Y' when the column
        /// is not nullable. The second takes the metadata rows and adds their SQL type from
        /// INFORMATION_SCHEMA. In both parts 'numeric' is reported as 'decimal', because SqlDbType
        /// has a Decimal member but no Numeric member.
        /// </summary>
        private static string FormPropertyQueryString(IForm form, string formName, Dictionary<int, string> formPropertyOverrides)
        {
            string viewNameSqlString = "ViewName";
            string columnNameSqlString = "ColumnName";

            if (formPropertyOverrides.IsAny())
            {
                // Overrides rename a sequence's column and move it onto the form's view. For
                // example, {5: "Job"} yields "CASE Seq  WHEN 5 THEN 'Job'  ELSE ColumnName END AS
                // ColumnName". Values are inlined with single quotes doubled; keys are ints, so
                // they are inlined as numbers.
                var seqPropNameSqlString = $"CASE Seq {string.Join(" ", formPropertyOverrides.Select(x => $" WHEN {x.Key} THEN '{x.Value?.Replace("'", "''")}' "))} ELSE ColumnName END AS ColumnName ";
                columnNameSqlString = seqPropNameSqlString;
                var seqFormNameSqlString = $"CASE Seq {string.Join(" ", formPropertyOverrides.Select(x => $" WHEN {x.Key} THEN '{form.ViewName?.Replace("'", "''")}' "))} ELSE ViewName END AS ViewName ";
                viewNameSqlString = seqFormNameSqlString;
            }

            return @"WITH dt AS (
                SELECT
                " + viewNameSqlString + @",
                " + columnNameSqlString + @",
                Seq,
                Form,
                fi.[Description],
                fi.Datatype,
                Req,
                ValProc,
                ValParams,
                ValLevel,
                ct.InputType,
                ct.InputMask,
                ct.InputLength,
                ct.Prec AS [Precision]
                FROM DDFI fi
                LEFT JOIN DDDTShared ct
                ON ct.Datatype = fi.Datatype
                WHERE Form = @formName
                )
                SELECT 
                isc.COLUMN_NAME AS [Description],
                NULL AS VistaCustomDataType,
                CASE isc.DATA_TYPE WHEN 'numeric' THEN 'decimal' ELSE isc.DATA_TYPE END AS SqlDataType,
                isc.TABLE_NAME AS ViewName,
                isc.COLUMN_NAME AS ColumnName,
                @formName AS  Form,
                2000 + isc.ORDINAL_POSITION AS Seq,	 
                CASE isc.IS_NULLABLE WHEN 'YES' THEN 'N' ELSE 'Y' END AS Req,
                NULL AS ValProc,
                NULL AS ValParams,
                0 AS ValLevel,
                NULL AS InputType,
                NULL AS InputMask,
                NULL AS InputLength,
                NULL AS [Precision]
                from INFORMATION_SCHEMA.COLUMNS isc
                LEFT JOIN dt fi
                ON isc.TABLE_NAME = fi.ViewName 
                AND isc.COLUMN_NAME = fi.ColumnName
                where isc.TABLE_NAME = @ViewName AND fi.Form IS NULL
                UNION
                SELECT
                [Description],
                fi.Datatype VistaCustomDataType,
                CASE isc.DATA_TYPE WHEN 'numeric' THEN 'decimal' ELSE isc.DATA_TYPE END SqlDataType, 
                fi.ViewName,
                fi.ColumnName,
                fi.Form,
                fi.Seq,
                fi.Req,
                fi.ValProc,
                fi.ValParams,
                fi.ValLevel,
                fi.InputType,
                fi.InputMask,
                fi.InputLength,
                fi.[Precision]
                FROM dt fi
                LEFT JOIN INFORMATION_SCHEMA.COLUMNS isc
                ON isc.TABLE_NAME = fi.ViewName
                AND isc.COLUMN_NAME = fi.ColumnName";
        }
            
            

        public static TForm LoadForm<TForm>(string formName, 
                                            IDbTransaction transaction, 
                                            string companyFieldOverride = null, 
                                            Dictionary<int, string> formPropertyOverrides = null, 
                                            string[] naturalKeyOverride = null, 
                                            List<FormValProcParams> valProcParamsOverrides = null
                                            ) where TForm : class, IForm
        {
            if (string.IsNullOrWhiteSpace(formName))
            {
                throw new ArgumentNullException(nameof(formName));
            }

            // Returns null when no row matches, which is turned into an InvalidOperationException
            // below. More than one row makes Dapper throw.
            var form = transaction.Connection.QuerySingleOrDefault<TForm>(
                FormQueryString, 
                new { formName }, 
                transaction);

            if (form == null)
            {
                throw new System.InvalidOperationException($"Form {formName} was not found.");
            }

            if (!string.IsNullOrWhiteSpace(form.LoadProc))
            {
                // A load procedure is built only when the form names one.
                form.LoadProcedure = new FormValidationProcedure(form.LoadProc, form.LoadParams, transaction);
            }

            var formProperties = transaction.Connection.Query<FormProperty>(
                FormPropertyQueryString(form, formName, formPropertyOverrides), 
                new { formName, viewName = form.ViewName }, 
                transaction, 
                true).ToList();

            // ValParamOrder is 1-based into the comma-separated ValParams. For example, ValParams
            // "1,2,3" with order 2 and value "'X'" becomes "1,'X',3". Every property using the
            // same ValProc receives the override.
            if (valProcParamsOverrides != null)
            {
                foreach (var prop in formProperties)
                {
                    foreach (var valProcOverride in valProcParamsOverrides)
                    {
                        if (prop.ValProc != null && prop.ValProc == valProcOverride.ValProc)
                        {
                            var parameterSequences = prop.ValParams.Split(',');
                            //Convert to zero based index.
                            parameterSequences[valProcOverride.ValParamOrder - 1] = valProcOverride.ValParamValue;
                            prop.ValParams = string.Join(",", parameterSequences);
                        }
                    }
                }
            }
            
            // The caller's override takes precedence over the company column loaded with the form.
            string companyColumn = companyFieldOverride ?? form.CoColumn;
            if (string.IsNullOrWhiteSpace(companyColumn))
            {
                throw new InvalidOperationException("A valid column or field that specifies the form's company must be provided as one was not loaded from the form load procedure. Please provide one via the companyFieldOverride parameter.");
            }

            // If the company column is not among the loaded properties, an int property is created
            // for it. Either way its Seq is forced to -1, which keeps it out of the sequence
            // matching in FormExtensions, since that matching accepts only positive sequences.
            var companyFromCompany = formProperties.SingleOrDefault(x => x.ColumnName == companyColumn);
            if (companyFromCompany == null)
            {
                companyFromCompany = new FormProperty()
                {
                    ColumnName = companyColumn,
                    Form = formName,
                    SqlDataType = "int"
                };
                formProperties.Add(companyFromCompany);
            }
            companyFromCompany.Seq = -1;
            
            string identityColumn = FormFactory.GetIdentityColumnName(form.ViewName, transaction);
            if (!string.IsNullOrWhiteSpace(identityColumn))
            {
                // Single throws if the identity column is not among the loaded properties or
                // appears more than once.
                formProperties.Single(x => x.ColumnName == identityColumn).IsIdentity = true;
            }

            if (naturalKeyOverride.IsAny())
            {
                foreach (var keyField in naturalKeyOverride)
                {
                    // Each natural-key name must match exactly one loaded property, or Single
                    // throws.
                    formProperties.Single(x => x.ColumnName == keyField).IsNaturalKeyPart = true;
                }
            }

            //Construct a validation procedure and set to the validation procedure property when one exists
            form.Properties = ConstructValidations(formProperties.ToArray(), transaction);

            return form;
        }

        private static FormProperty[] ConstructValidations(FormProperty[] properties, IDbTransaction transaction)
        {

            foreach (var prop in properties)
            {
                if (!string.IsNullOrWhiteSpace(prop.ValProc))
                {
                    // Building the procedure derives its parameters from the database, so each
                    // property with a ValProc costs one round trip here.
                    prop.SetValidationProc(transaction);
                }
            }
            return properties;
        }

        private static string GetIdentityColumnName(string tableOrView, IDbTransaction transaction)
        {
            // The connection and transaction are cast to SqlClient types, so this lookup runs only
            // over a SQL Server connection.
            var command = new SqlCommand("vspDDGetIdentityColumn", transaction.Connection as SqlConnection, transaction as SqlTransaction)
            {
                CommandType = CommandType.StoredProcedure
            };

            command.Parameters.AddWithValue("@schema", "dbo");
            command.Parameters.AddWithValue("@tableOrView", tableOrView);
            var idReturnParameter = new SqlParameter("@identityColumnName", SqlDbType.VarChar)
            {
                Direction = ParameterDirection.Output,
                Size = 128
            };
            command.Parameters.Add(idReturnParameter);
            command.ExecuteNonQuery();
            // A DBNull output (no identity column) becomes null through the as cast. LoadForm then
            // skips marking an identity.
            return idReturnParameter.Value as string;
        }
    }
}
