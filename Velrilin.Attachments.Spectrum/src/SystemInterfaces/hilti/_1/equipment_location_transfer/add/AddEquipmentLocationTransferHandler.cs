/*
 * Carries out a queued request to add an equipment location transfer. It parses the input JSON,
 * opens a connection for the transfer's company, fills in default columns from company variables,
 * inserts a row into ET_HILTI_DATA_MC and reports the new ID. The data reader that the cache
 * writer also registers then re-reads the inserted row, so the outcome carries an upsert cache
 * change in the cached shape. A missing company variable yields a Bad Request failure, and any
 * other exception yields an Unexpected Error failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Exceptions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer._Model;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer.add
{
    public class AddEquipmentLocationTransferHandler : SpectrumActionHandlerBase
    {
        private readonly EquipmentLocationTransferDataReader _dataReader;
        public AddEquipmentLocationTransferHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) 
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            // The reader both opens company connections and re-reads the inserted row.
            _dataReader = new EquipmentLocationTransferDataReader(SystemConfig, Logger);
        }

        /// <summary>
        /// The steps run in a fixed order. The input must be normalised before its CompanyCode
        /// picks the connection, defaults must be loaded before the insert, and the ID must be set
        /// before the cache read uses it.
        /// </summary>
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                var equipmentLocationTransfer = HandleInputJson(actionInstance.InputJson);
                using (var connection = _dataReader.GetOpenConnection(equipmentLocationTransfer.CompanyCode))
                {
                    equipmentLocationTransfer = await LoadDefaultValues(equipmentLocationTransfer, connection);
                    equipmentLocationTransfer.ID =
                        await InsertNewEquipmentLocationTransfer(equipmentLocationTransfer, connection);

                    // GetCacheChanges is evaluated before the return leaves the using block, so
                    // its read still has an open connection.
                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        CompanyCode = equipmentLocationTransfer.CompanyCode,
                        ID = equipmentLocationTransfer.ID
                    }, GetCacheChanges(actionInstance, equipmentLocationTransfer, connection));
                }
            }
            catch (VariableNotFoundException exception)
            {
                // Raised when a required company variable is missing or empty; its message becomes
                // the error text.
                Logger.Error(exception.Message, exception);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Bad Request",
                    Errors = new System.Collections.Generic.List<ActionError>
                    {
                        new ActionError
                        {
                            Text = exception.Message
                        }
                        
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new System.Collections.Generic.List<ActionError>
                    {
                        new ActionError
                        {
                            Text = e.Message
                        }
                        
                    }
                });
            }
        }

        /// <summary>
        /// Normalises the deserialized input. For destination J, the job company falls back to the
        /// company code, the job number is left-padded to 10 characters and the yard is cleared.
        /// For Y, the job fields are cleared, and other types are left as they are. DestinationType
        /// must be present, since a null value throws on Equals.
        /// </summary>
        private static EquipmentLocationTransfer HandleInputJson(string inputJson)
        {
            var equipmentLocationTransfer = JsonConvert.DeserializeObject<EquipmentLocationTransfer>(inputJson);
            
            if (equipmentLocationTransfer.DestinationType.Equals("J"))
            {
                if (string.IsNullOrEmpty(equipmentLocationTransfer.JobCompanyCode))
                {
                    equipmentLocationTransfer.JobCompanyCode = equipmentLocationTransfer.CompanyCode;
                }

                // PadLeft adds leading spaces, so job number 123 becomes seven spaces followed by
                // 123; values of 10 or more characters are unchanged.
                equipmentLocationTransfer.JobNumber = equipmentLocationTransfer.JobNumber.PadLeft(10);
                equipmentLocationTransfer.YardCode = string.Empty;
            }
            else if (equipmentLocationTransfer.DestinationType.Equals("Y"))
            {
                equipmentLocationTransfer.JobCompanyCode = string.Empty;
                equipmentLocationTransfer.JobNumber = string.Empty;
            }

            equipmentLocationTransfer.EquipmentCode = equipmentLocationTransfer.EquipmentCode.PadLeft(10);
            // An empty date falls back to the current local time, which is formatted and then
            // parsed back. Parsing uses the current culture.
            var requisitionDateTime = DateTime.Parse(!string.IsNullOrEmpty(equipmentLocationTransfer.RequisitionDate)
                ? equipmentLocationTransfer.RequisitionDate
                : DateTime.Now.ToString("s"));
            // Splits one timestamp into two columns. A time of 14:05:09 gives RequisitionTime
            // 140509, and RequisitionDate keeps only the date part at midnight in sortable form,
            // ending in T00:00:00.
            equipmentLocationTransfer.RequisitionTime = requisitionDateTime.ToString("HHmmss");
            equipmentLocationTransfer.RequisitionDate = requisitionDateTime.Date.ToString("s");

            return equipmentLocationTransfer;
        }

        private static async Task<int> InsertNewEquipmentLocationTransfer(
            EquipmentLocationTransfer equipmentLocationTransfer, IDbConnection connection)
        {
            var id = await connection.ExecuteScalarAsync<int>($@"INSERT INTO [ET_HILTI_DATA_MC] 
                    ([Company_Code], [Destination_Type], [Equipment_Code], [Transaction_Code], [Yard_Code], [Job_Company_Code], [Job_Number], [Phase_Code], [Cost_Type], [Billing_Period], [Requisition_Date], [Requisition_Time], [Status])
                    OUTPUT Inserted.ID
                VALUES
                    (@CompanyCode, @DestinationType, @EquipmentCode, @TransactionCode, @YardCode, @JobCompanyCode, @JobNumber, @PhaseCode, @CostType, @BillingPeriod, @RequisitionDate, @RequisitionTime, @Status)", equipmentLocationTransfer);

            // A zero result, as when no row comes back, is treated as a failed insert.
            if (id == 0)
            {
                throw  new Exception("Fail to insert into Equipment Location Transfer table.");
            }

            return id;
        }

        /// <summary>
        /// Sets the five defaulted columns to empty first, so any values sent in the input for them
        /// are discarded. Only destination J loads values from company variables; other destination
        /// types insert these columns empty.
        /// </summary>
        private static async Task<EquipmentLocationTransfer> LoadDefaultValues(
            EquipmentLocationTransfer equipmentLocationTransfer, IDbConnection connection)
        {
            equipmentLocationTransfer.BillingPeriod = string.Empty;
            equipmentLocationTransfer.PhaseCode = string.Empty;
            equipmentLocationTransfer.CostType = string.Empty;
            equipmentLocationTransfer.TransactionCode = string.Empty;
            equipmentLocationTransfer.Status = string.Empty;

            if (equipmentLocationTransfer.DestinationType.Equals("J"))
            {
                var billingPeriodDefaultValue = await LoadDefaultValuesFromSpectrumConfig(
                    equipmentLocationTransfer.CompanyCode, "ETHiltiBillingPeriod", connection);
                // Only the first character of the configured billing period is kept, so ABC
                // becomes A.
                equipmentLocationTransfer.BillingPeriod = billingPeriodDefaultValue != null
                    ? billingPeriodDefaultValue.Substring(0, 1)
                    : string.Empty;

                // Must be loaded before the billable check, which looks up this transaction code.
                equipmentLocationTransfer.TransactionCode =
                    await LoadDefaultValuesFromSpectrumConfig(equipmentLocationTransfer.CompanyCode,
                        "ETHiltiTransactionCode", connection);

                var billable =
                    await IsBillable(equipmentLocationTransfer.CompanyCode, equipmentLocationTransfer.TransactionCode, connection);
                // Phase and cost type are loaded only when the transaction code's Billable_Flag is
                // exactly Y. An unknown code gives null and counts as not billable, which also
                // clears the billing period.
                if (billable is not null && billable.Equals("Y"))
                {
                    equipmentLocationTransfer.PhaseCode =
                        await LoadDefaultValuesFromSpectrumConfig(equipmentLocationTransfer.CompanyCode,
                            "ETHiltiPhase", connection);

                    equipmentLocationTransfer.CostType =
                        await LoadDefaultValuesFromSpectrumConfig(equipmentLocationTransfer.CompanyCode,
                            "ETHiltiCostType", connection);
                }
                else
                {
                    equipmentLocationTransfer.BillingPeriod = string.Empty;
                }
            }

            return equipmentLocationTransfer;
        }

        /// <summary>
        /// Looks up a named Alpha_Value for the company in PA_VALUE_VARIABLES. A missing or empty
        /// value throws VariableNotFoundException, so callers get a non-empty result with trailing
        /// spaces trimmed.
        /// </summary>
        private static async Task<string> LoadDefaultValuesFromSpectrumConfig(string companyCode, string variableName,
            IDbConnection connection)
        {
            var value = await connection.ExecuteScalarAsync<string>(@$"SELECT Alpha_Value
                FROM PA_VALUE_VARIABLES with(NOLOCK)
                WHERE
                    Company_or_All = @CompanyCode and
                    Variable_Name = @VariableName", new
            {
                CompanyCode = companyCode,
                VariableName = variableName
            });

            if (string.IsNullOrEmpty(value))
            {
                throw new VariableNotFoundException(companyCode, variableName);
            }

            return value.TrimEnd();
        }

        /// <summary>
        /// Returns the Billable_Flag of the first matching transaction code row, or null when none
        /// matches.
        /// </summary>
        private static async Task<string> IsBillable(string companyCode, string transactionCode, IDbConnection connection) =>
            await connection.QueryFirstOrDefaultAsync<string>(
                @"SELECT Billable_Flag FROM ET_TRANSACTION_CODE_MSTR_MC with (NOLOCK) WHERE Company_Code = @CompanyCode AND Transaction_Code = @TransactionCode",
                new {CompanyCode = companyCode, TransactionCode = transactionCode});

        /// <summary>
        /// Reads the inserted row back by company and ID through the data reader and wraps it as an
        /// upsert cache change. The cache thus gets the row in the same shape a full cache read
        /// produces.
        /// </summary>
        private object GetCacheChanges(
            ActionInstance actionInstance,
            EquipmentLocationTransfer equipmentLocationTransfer,
            IDbConnection connection)
        {
            var jObject = _dataReader.GetSpectrumObject(equipmentLocationTransfer.CompanyCode, equipmentLocationTransfer.ID, connection);
            return GetCacheChanges(actionInstance, jObject, "upsert");
        }

        private void Validate(
            EquipmentLocationTransfer equipmentLocationTransfer, IDbConnection connection)
        {
            var equipmentType = GetEquipmentType(equipmentLocationTransfer, connection);

            ValidateEquipmentType(equipmentLocationTransfer.CompanyCode, equipmentType, connection);
        }

        private void ValidateEquipmentType(string companyCode, string equipmentType, IDbConnection connection)
        {
            var hiltiOnTrack = connection.QueryFirstOrDefault<string>(@"SELECT [Hilti_OnTrack] FROM [EC_EQUIPMENT_TYPE_MC] with (NOLOCK)
                WHERE 
                    [Company_Code] = @CompanyCode AND 
                    [Equipment_Type] = @EquipmentType",
                new
                {
                    CompanyCode = companyCode,
                    EquipmentType = equipmentType
                });

            if (hiltiOnTrack != "Y")
            {
                throw new Exception("Must Be Hitli On!Track Equipment Type.");
            }
        }

        private string GetEquipmentType(EquipmentLocationTransfer equipmentLocationTransfer, IDbConnection connection)
        {
            var equipmentType = connection.QueryFirstOrDefault<string>(@"SELECT [Equipment_Type] FROM [EC_EQUIPMENT_MASTER_MC] with (NOLOCK) 
                  WHERE [Company_Code] = @CompanyCode and [Equipment_Code] = @EquipmentCode", equipmentLocationTransfer);

            if (string.IsNullOrEmpty(equipmentType))
            {
                throw new Exception($"Equipment Not Found: {equipmentLocationTransfer.EquipmentCode}");
            }

            return equipmentType;
        }
    }
}
