/*
 * Applies a partial update to one employee tax row in PRM_MASTER__EMPLOYEE_TAX.
 * GetObjectWithChanges loads the row named by the request's __key and merges the request into it.
 * GetUpdateParameters restricts the write to the requested fields outside a fixed blacklist, and
 * GetResults re-reads the row to refresh the employee_taxes cache under its natural key. The
 * blacklist covers both key columns, Tax_Level, Reciprocal_Tax, the tax accumulators, audit stamps
 * and row tracking, so none of these change through this handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GnetLogger;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes.change
{
    public class ChangeEmployeeTaxActionHandler
        : ChangeHandlerBase<EmployeeTax, EmployeeTaxDataReader, EmployeeTaxValidator>
    {
        /// <summary>
        /// Compared with SageColumn.DefaultName. Because Employee and Tax_ID are listed, the update
        /// never rewrites the key that located the row.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>
        {
            "Employee",          // PrimaryKeyField 1
            "Tax_ID",            // PrimaryKeyField 2 
            "Tax_Level",
            "Reciprocal_Tax",
            
            // Prior year fields
            "Prior_Year_Tax",
            "YTD_Tax",
            "Prior_Year_Taxable",
            "YTD_Taxable",
            "Prior_Year_Subjectto",
            "YTD_Subjectto",
            
            // Quarterly fields
            "Prior_Qtr_Tax",
            "QTD_Tax",
            "Prior_Qtr_Taxable",
            "QTD_Taxable",
            "Prior_Qtr_Subjectto",
            "QTD_Subjectto",
            
            // Monthly fields
            "Prior_Month_Tax",
            "VELTEVEX_Tax",
            "Prior_Month_Taxable",
            "VELTEVEX_Taxable",
            "Prior_Month_Subjectto",
            "VELTEVEX_Subjectto",
            
            // Additional accumulators
            "Transfer_Tax",
            "Transfer_Taxable",
            "Transfer_Subjto",
            
            // Audit fields
            "Operator_Stamp",
            "Date_Stamp",
            "Time_Stamp",
            
            // State-specific fields
            "Prior_QTD_SUI_Hours",
            "QTD_SUI_Hours",
            "Prior_QTD_SUI_Weeks",
            "QTD_SUI_Weeks",
            
            // Row tracking fields
            "Row_ID",
            "Row_Version"
        };

        /// <summary>
        /// The base receives null for the custom-field source; the table name fixes where updates
        /// are written.
        /// </summary>
        public ChangeEmployeeTaxActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeeTax> sageDataEmployee,
            EmployeeTaxValidator employeeTaxValidator
        ) : base(
            systemConfig,
            logger,
            organizationContext,
            sageConnection,
            sageDataEmployee,
            null,
            employeeTaxValidator,
            "PRM_MASTER__EMPLOYEE_TAX")
        {
        }

        /// <summary>
        /// Returned for a key pair with no stored row, reporting both key fields as the source.
        /// </summary>
        protected override QueuedActionHandlerOutcome EntityNotFoundResponse()
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Not Found",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = { "Employee", "Tax_ID" },
                        Text = "The specified Employee and Tax_ID combination does not exist for the Employee."
                    }
                }
            });
        }

        protected override EmployeeTaxDataReader CreateDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeeTax> sageData,
            ISageData<object> sageDataCustomFields)
        {
            // Only the config and the row source are passed; the reader serves both the lookup
            // before the update and the re-read after it.
            return new EmployeeTaxDataReader(systemConfig, sageData);
        }

        protected override ActionHandlerReturn GetResults(
            EmployeeTax sageObject,
            EmployeeTaxDataReader taxDataReader)
        {
            // Success only reports that the update ran; the refreshed row goes to the cache.
            ActionHandlerReturn value = new ActionHandlerReturn
            {
                Result = new PrChangeResult { Success = true }
            };
            
            // Re-read after the update, so the cache holds the stored values rather than the
            // request.
            JObject cachedChanges = taxDataReader.GetCachedChanges(sageObject);
            
            value.CacheChanges = new Dictionary<string, object>
            {
                { 
                    "pr/1/data/employee_taxes", 
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            // Concatenation builds the same natural/{Employee}/{Tax_ID} key as the
                            // add handler, for example natural/E100/FED.
                            Key = "natural/" + sageObject.Employee + "/" + sageObject.Tax_ID,
                            Operation = CacheChange.Operations.insert.ToString(),
                            Data = cachedChanges
                        }
                    }
                }
            };
            
            return value;
        }

        protected override SageDataUpdateParameters<EmployeeTax> GetUpdateParameters(
            string tableName, EmployeeTax sageObject, HashSet<string> fieldsToUpdate)
        {
            SageDataUpdateParameters<EmployeeTax> sageDataUpdateParameters = new SageDataUpdateParameters<EmployeeTax>();
            sageDataUpdateParameters.TableName = tableName;
            sageDataUpdateParameters.Input = sageObject;
            // Both checks must pass. If fieldsToUpdate is {Tax_Level, X}, only X is written
            // because Tax_Level is blacklisted; an empty set writes no columns.
            sageDataUpdateParameters.ColumnFilterExpression = (SageColumn c) => 
                !_blackList.Contains(c.DefaultName) && 
                fieldsToUpdate.Contains(c.DefaultName);
                
            return sageDataUpdateParameters;
        }

        protected override (EmployeeTax, HashSet<string>, bool) GetObjectWithChanges(
            ActionInstance actionInstance)
        {
            // InputJson must carry a __key object, whose Employee and Tax_ID locate the row.
            JObject jObject = JObject.Parse(actionInstance.InputJson);
            EmployeeTax keyTable = jObject["__key"].ToObject<EmployeeTax>();
            JObject cachedChanges = _dataReader.GetCachedChanges(keyTable);
            
            if (cachedChanges == null)
            {
                // No stored row for the key: nulls and false are returned, and no update object is
                // built.
                return (null, null, default(bool));
            }
            
            // Merge runs before ToObject, so anything it places in cachedChanges reaches the
            // object. Its returned set is what GetUpdateParameters filters against the blacklist.
            HashSet<string> fieldsToUpdate = Merge(jObject, cachedChanges);
            EmployeeTax sageData = cachedChanges.ToObject<EmployeeTax>();
            // The third tuple element is default(bool), which is false, both here and on the
            // not-found path.
            return (sageData, fieldsToUpdate, default(bool));
        }
    }
}
