/*
 * Builds a form from database metadata inside the caller's transaction. LoadForm reads the form
 * row, prepares its load procedure when one is named, and reads its property rows through
 * FormPropertyQueryString. It then applies the overrides, makes sure a company property exists at
 * sequence -1, and flags identity and natural-key columns. Finally it builds a ValidationProcedure
 * for each property that names one. Every query runs on transaction.Connection with that
 * transaction, and the stored-procedure steps need the SqlClient connection and transaction types.
 */
using Velrilin.Attachments.Vista.FormToolingV2.Validation;
using Dapper;
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormToolingV2
{
    public static class FormFactory
    {
        public static TForm LoadForm<TForm>(
            string formName,
            IDbTransaction transaction,
            string companyFieldOverride = null,
            Dictionary<int, string> formPropertyOverrides  = null,
            string[] naturalKeyOverride = null,
            List<FormValProcParams> valProcParamsOverrides = null
        ) where TForm : class, IForm
        {
            // Empty and whitespace-only names are rejected as well as null.
            if (string.IsNullOrWhiteSpace(formName))
            {
                throw new ArgumentNullException("formName");
            }

            // QuerySingleOrDefault returns null when no row comes back, handled below, and throws
            // when more than one row comes back.
            TForm form = transaction.Connection.QuerySingleOrDefault<TForm>(FormQueryString, new { formName }, transaction: transaction);
            if (form == null)
            {
                throw new InvalidOperationException("Form " + formName + " was not found.");
            }

            if (!string.IsNullOrWhiteSpace(form.LoadProc))
            {
                // Building the ValidationProcedure already calls the server to derive the
                // procedure's parameters.
                form.LoadProcedure = new ValidationProcedure(form.LoadProc, form.LoadParams, transaction);
            }

            // The query is buffered, so all rows are read before the connection is used for the
            // next command.
            List<FormProperty> properties = transaction.Connection.Query<FormProperty>(FormPropertyQueryString(form, formPropertyOverrides), new { formName, form.ViewName }, transaction, true).ToList();

            // Each override replaces one 1-based comma-separated position in the ValParams of
            // every property with the same ValProc: ValParams "1,2,3" with order 2 and value "'X'"
            // becomes "1,'X',3"; an order beyond the entry count throws.
            if (valProcParamsOverrides != null)
            {
                foreach (var property in properties)
                {
                    foreach(var overRide in valProcParamsOverrides)
                    {
                        if(property.ValProc != null && property.ValProc == overRide.ValProc)
                        {
                            var lstValParams = property.ValParams.Split(',');
                            lstValParams[overRide.ValParamOrder - 1] = overRide.ValParamValue;
                            property.ValParams = string.Join(",", lstValParams);

                        }
                    }
                }
            }

            var companyColumn = companyFieldOverride ?? form.CoColumn;
            if (string.IsNullOrWhiteSpace(companyColumn))
            {
                throw new InvalidOperationException("A valid column or field that specifies the form's company must be provided as one was not loaded from the form load procedure. Please provide one via the companyFieldOverride parameter.");
            }
            // SingleOrDefault throws if two properties share the company column name.
            var company = properties.SingleOrDefault(x => x.ColumnName == companyColumn);
            if (company == null)
            {
                // If no loaded property carries that column, an int property is added so the
                // company value still has a slot.
                company = new FormProperty
                {
                    ColumnName = companyColumn,
                    Form = formName,
                    SqlDataType = "int"
                };
                properties.Add(company);
            }
            // Sequence -1 lets ValParams refer to the company as -1; ValidationProcedure reads it
            // as an input, since only entries below -1 count as outputs.
            company.Seq = -1;

            string identityColumn = GetIdentityColumnName(form.ViewName, transaction);
            if (!string.IsNullOrWhiteSpace(identityColumn))
            {
                // An identity column that is not among the loaded properties makes Single throw.
                FormProperty identityProperty = properties.Single(x => x.ColumnName == identityColumn);
                identityProperty.IsIdentity = true;
            }

            if (naturalKeyOverride.IsAny())
            {
                // Each natural-key name must match exactly one property, otherwise Single throws.
                foreach (string keyField in naturalKeyOverride)
                {
                    FormProperty naturalKeyProperty = properties.Single(x => x.ColumnName == keyField);
                    naturalKeyProperty.IsNaturalKeyPart = true;
                }
            }

            // The array is updated in place and returned as is.
            form.Properties = ConstructValidations(properties.ToArray(), transaction);

            return form;
        }


        static FormProperty[] ConstructValidations(FormProperty[] properties, IDbTransaction transaction)
        {
            foreach (var property in properties)
            {
                if (!string.IsNullOrWhiteSpace(property.ValProc))
                {
                    property.SetValidationProc(transaction);
                }
            }

            return properties;
        }

        /// <summary>
        /// Asks vspDDGetIdentityColumn for the identity column of a dbo table or view through a
        /// varchar(128) output; a DBNull output comes back as null, and the as-casts give null for
        /// connection or transaction types outside SqlClient.
        /// </summary>
        static string GetIdentityColumnName(string tableOrView, IDbTransaction transaction)
        {
            var identityCommand = new SqlCommand("vspDDGetIdentityColumn", transaction.Connection as SqlConnection, transaction as SqlTransaction)
            {
                CommandType = CommandType.StoredProcedure,
            };

            identityCommand.Parameters.AddWithValue("@schema", "dbo");
            identityCommand.Parameters.AddWithValue("@tableOrView", tableOrView);
            var identityColumnNameParameter = new SqlParameter("@identityColumnName", SqlDbType.VarChar)
            {
                Direction = ParameterDirection.Output,
                Size = 128
            };

            identityCommand.Parameters.Add(identityColumnNameParameter);

            identityCommand.ExecuteNonQuery();

            return identityColumnNameParameter.Value as string;
        }

        static string FormQueryString
        {
            // Form is also returned as FormName, next to all other columns of the function's
            // result.
            get { return "SELECT Form FormName, * FROM dbo.vfDDFHShared(@formName)";  }
        }

        /// <summary>
        /// Without overrides the column and view names are selected as stored. With them, CASE
        /// expressions on Seq rename the listed sequences and put them on the form's view, doubling
        /// single quotes in embedded text. Example: {5: "Amount"} gives "CASE Seq  WHEN 5 THEN
        /// 'Amount'  ELSE ColumnName END AS ColumnName".
        /// </summary>
        static string FormPropertyQueryString(IForm form, Dictionary<int, string> formPropertyOverrides)
        {
            string viewNameSegment  = "ViewName";
            string columnNameSegment = "ColumnName";
            if (formPropertyOverrides.IsAny())
            {
                columnNameSegment = "CASE Seq " + string.Join(" ", formPropertyOverrides.Select(x => string.Format(" WHEN {0} THEN '{1}' ", x.Key, x.Value?.Replace("'", "''")))) + " ELSE ColumnName END AS ColumnName ";
                viewNameSegment = "CASE Seq " + string.Join(" ", formPropertyOverrides.Select(x => string.Format(" WHEN {0} THEN '{1}' ", x.Key, form.ViewName?.Replace("'", "''")))) + " ELSE ViewName END AS ViewName ";
            }

            // The CTE holds the form's configured fields. The first branch adds view columns that
            // no field covers, with Seq 2000 plus ordinal position (ordinal 3 gives 2003), GridCol
            // 9999, Req Y for non-nullable columns and no validation. The second branch returns
            // configured fields with their SQL type when a matching view column exists, and a null
            // type otherwise. Both branches report numeric as decimal.
            return $@"WITH dt AS (
SELECT
{viewNameSegment},
{columnNameSegment},
Seq,
Form,
fi.[Description],
fi.Datatype,
Req,
ValProc,
ValParams,
ValLevel,
GridCol,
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
9999 AS GridCol,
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
fi.GridCol,
fi.InputType,
fi.InputMask,
fi.InputLength,
fi.[Precision]
FROM dt fi
LEFT JOIN INFORMATION_SCHEMA.COLUMNS isc
ON isc.TABLE_NAME = fi.ViewName
AND isc.COLUMN_NAME = fi.ColumnName";
        }
    }
}
