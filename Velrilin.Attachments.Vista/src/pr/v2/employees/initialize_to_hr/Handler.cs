/*
 * Handles a queued action that copies an existing payroll employee into an HR company. The __key
 * in the input locates the PREH row, and then checks run in order: the employee must not already
 * be linked in that HR company, an HRRef is chosen, that HRRef must be unused, and a Vista stored
 * procedure must return no validation text. Each check returns a failed outcome instead of
 * throwing, and the first failure ends the action. Only when all checks pass are the HRRM and HRWI
 * rows inserted inside one transaction. The success outcome carries the new ids and a cache upsert
 * for the payroll employee.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pr.v2.employees.initialize_to_hr
{
    public class Handler : PrEmployeeActionHandlerBase
    {
        public Handler(pr.v2.ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// RetrieveEmployeeKeyId runs first because every later step needs the resolved PRCo and
        /// Employee. GenerateNextHRSequence must run before VerifyEmployeeAlreadyExistsInHRSequence
        /// because that check needs the chosen number.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // e.g. {“HRCo”: 2, “md”: {}, “__key”: {“PRCo”: 1, “Employee”: 4321}}
            var entryObject = JObject.Parse(actionInstance.InputJson);

            using (SqlConnection connection = GetOpenConnection())
            {
                // A non-null failedResponse means no PREH row matched the key, and employeeKey is
                // then null.
                var (employeeKey, failedResponse) = RetrieveEmployeeKeyId(entryObject, connection);

                if (failedResponse != null)
                    return failedResponse;

                failedResponse = VerifyEmployeeAlreadyExistsInHRCompany(employeeKey, entryObject, connection);

                if (failedResponse != null)
                    return failedResponse;

                // Example: with no HRRef in the input and Employee 4321, hrref becomes 4321.
                int hrref = GenerateNextHRSequence(entryObject, employeeKey, connection);
                int prco = employeeKey.PRCo.Value;

                failedResponse = VerifyEmployeeAlreadyExistsInHRSequence(hrref, prco, entryObject,connection);

                if (failedResponse != null)
                    return failedResponse;

                failedResponse = ValidateBeforeSave(employeeKey, hrref, entryObject, connection);
                if (failedResponse != null)
                    return failedResponse;

                // Actually add to database:
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // Both inserts share this transaction. If Save throws, Commit is skipped
                        // and the uncommitted transaction is rolled back on dispose, so an HRRM
                        // row is never kept without its HRWI rows.
                        var keyId = Save(employeeKey, hrref, entryObject, transaction);

                        transaction.Commit();

                        // The response is built after Commit, so an exception from here on leaves
                        // the rows already saved.
                        return CreateResponse(entryObject, employeeKey, hrref, keyId);
                    }
                    finally
                    {
                        transaction?.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Vista tends to use KeyID for finding records but sometimes uses PREmp and PRCo
        /// </summary>
        private (EmployeeKey employeeKey, QueuedActionHandlerOutcome failedResponse) RetrieveEmployeeKeyId(JObject entryObject, IDbConnection connection)
        {
            // __key supplies KeyID, Employee and PRCo, which are passed straight in as the query
            // parameters.
            var keyEntry = entryObject.SelectToken("__key").ToObject<EmployeeKey>();
            // A positive KeyID selects by KeyID alone; otherwise Employee and PRCo together select
            // the row. Example: {KeyID: 0, Employee: 4321, PRCo: 1} uses the Employee/PRCo form.
            var entry = connection.QuerySingleOrDefault<EmployeeKey>(
                "SELECT KeyID, Employee, PRCo FROM [PREH] WITH (NOLOCK) WHERE " +
                (keyEntry.KeyID != null && keyEntry.KeyID > 0 ? "KeyID = @KeyID " : " Employee = @Employee AND PRCo = @PRCo"),
                keyEntry);

            // __key is dropped from the input whether or not a row was found.
            entryObject.Remove("__key");

            if (entry != null)
            {
                return (entry, null);
            }
            else
            {
                return (null, ActionFailed("No records for provided key found in Vista DB", "KeyID", "Not Found"));
            }
        }

        /// <summary>
        /// A missing HRRef uses the employee number and an integer HRRef is used as given. An
        /// object HRRef is read as HRCode, and its default value decides the result.
        /// </summary>
        private int GenerateNextHRSequence(JObject entryObject, EmployeeKey employeeKey, IDbConnection connection)
        {
            // This token could be an object or a value
            var hrRefToken = entryObject.SelectToken("HRRef");
            if (hrRefToken == null)
                return employeeKey.Employee.Value;
            if (hrRefToken.Type == JTokenType.Integer)
                return hrRefToken.Value<int>();

            // Create an object from the token to look for a "default" key
            var hrRefJson = hrRefToken.ToObject<HRCode>();
            // HRCo must be present as an integer because it scopes the range search.
            var hrcoEntry = entryObject["HRCo"].Value<int>();

            // Only the object form of HRRef is removed from entryObject; an integer HRRef stays in
            // it.
            entryObject.Remove("HRRef");

            if (hrRefJson.@default == "default")
            {
                return employeeKey.Employee.Value;
            }
            else if (hrRefJson.@default == "next_within_range")
            {
                // The lower bound of the range is at least 1
                int rangeLow = Math.Max(hrRefJson.range_low ?? 1, 1);
                // range_high is required in this mode, since .Value on a null range_high throws.
                // Example: range_low 0 or missing becomes 1, so {default: next_within_range,
                // range_low: 0, range_high: 500} searches 1 to 500.
                return GetNextHRRefSequence(hrcoEntry, (rangeLow, hrRefJson.range_high.Value), connection);
            }
            else
            {
                // Any other default string, including null, ends the action with an exception
                // rather than a failed outcome.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns null when no HRRM row in this HR company points to the same PRCo and PREmp.
        /// Otherwise it returns a Bad Request outcome that names the HRRef already in use.
        /// </summary>
        private QueuedActionHandlerOutcome VerifyEmployeeAlreadyExistsInHRCompany(EmployeeKey employeeKey, JObject entryObject, IDbConnection connection)
        {
            var hrcoEntry = entryObject["HRCo"].Value<int>();

            int? hrRef = connection.ExecuteScalar<int?>("SELECT HRRef FROM [HRRM] WITH (NOLOCK) WHERE HRCo = @HRCo AND PRCo = @PRCo AND PREmp = @Employee",
                new
                {
                    Employee = employeeKey.Employee,
                    PRCo = employeeKey.PRCo,
                    HRCo = hrcoEntry
                });

            if (hrRef == null)
                return null;

            return QueuedActionHandlerOutcome.Failed(new PriviNia.Core.SystemInterface.ActionErrorResponseV1()
            {
                Code = "Bad Request",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = {"HRCo", "PRCo", "Employee"},
                        Text = $"Employee ({employeeKey.PRCo}, {employeeKey.Employee}) already exists in this HR company {hrcoEntry} as Resource {hrRef}."
                    }
                }
            });
        }

        /// <summary>
        /// Rejects an HRRef that is already used in the HR company, whichever employee holds it.
        /// </summary>
        private QueuedActionHandlerOutcome VerifyEmployeeAlreadyExistsInHRSequence(int hrRef, int prco,JObject entryObject, IDbConnection connection)
        {
            var hrcoEntry = entryObject["HRCo"].Value<int>();

            int? countOfExisting = connection.ExecuteScalar<int?>("SELECT COUNT(*) FROM [HRRM] WITH (NOLOCK) WHERE HRCo = @HRCo AND HRRef = @HRRef",
                new
                {
                    HRRef = hrRef,
                    PRCo = prco,
                    HRCo = hrcoEntry,
                });

            // A null count and a zero count both mean the HRRef is free.
            if (!(countOfExisting > 0))
                return null;

            return QueuedActionHandlerOutcome.Failed(new PriviNia.Core.SystemInterface.ActionErrorResponseV1()
            {
                Code = "Bad Request",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = {"HRCo", "HRRef"},
                        Text = $"HR Employee with HRRef {hrRef} already exists in this HR company {hrcoEntry}."
                    }
                }
            });
        }

        /// <summary>
        /// Delegates validation to the Vista procedure. A null, empty or whitespace result means
        /// success; any other text is passed back inside the error message.
        /// </summary>
        private QueuedActionHandlerOutcome ValidateBeforeSave(EmployeeKey employeeKey, int hrref, JObject entryObject, IDbConnection connection)
        {
            var hrcoEntry = entryObject["HRCo"].Value<int>();

            var failureText = StoredProcedures.bspHRValdateBeforeUpdate(hrcoEntry, employeeKey.PRCo.Value, employeeKey.Employee.Value, hrref, connection);

            if (string.IsNullOrWhiteSpace(failureText))
                return null;
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
            {
                Code = "Bad Request",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = {"HRCo", "PRCo", "Employee","HRRef"},
                        Text = $"Employee ({employeeKey.PRCo}, {employeeKey.Employee}) failed validation for HR company {hrcoEntry}. Vista Error: {failureText}"
                    }
                }
            });
        }

        /// <summary>
        /// Finds the lowest free HRRef within the range in one HR company. For each HRRef whose
        /// successor is unused, the inner query builds a gap from HRRef+1 up to the next used HRRef
        /// minus one, or up to 9999999 when none follows. A gap qualifies if it contains RangeLow
        /// or starts at or above RangeLow. Its start is raised to RangeLow, and it becomes NULL
        /// when it starts past RangeHigh.
        /// </summary>
        public int GetNextHRRefSequence(int hrco, (long? RangeLow, long? RangeHigh) range, IDbConnection connection)
        {
            // Example: used HRRefs 1, 2, 3 and 7 with range 5..10 give gaps 4-6 and 8-9999999; the
            // first gap contains 5, so 5 is returned. With range 1..10, gap 4-6 starts inside the
            // range and 4 is returned. Only numbers above an existing HRRef are candidates, so a
            // company with no HRRM rows returns nothing and throws. The method also throws when
            // the first ordered gap starts past RangeHigh.
            return connection.ExecuteScalar<int?>(@" SELECT TOP 1 CASE 
	                        WHEN GAP.BeginGap < @RangeLow THEN @RangeLow 
	                        WHEN GAP.BeginGap > @RangeHigh THEN NULL 
	                        ELSE GAP.BeginGap END
                        FROM (
		                    SELECT HRRef + 1 BeginGap,
			                        ISNULL((SELECT MIN(HRRef) - 1 FROM HRRM WITH (NOLOCK) WHERE HRRef > HR.HRRef AND HRCo = HR.HRCo), 9999999) FinishGap
		                        FROM HRRM HR WITH (NOLOCK)
		                    WHERE NOT EXISTS
			                        (SELECT NULL
				                        FROM HRRM HR2 WITH (NOLOCK)
				                    WHERE HR2.HRRef = HR.HRRef + 1
				                        AND HR2.HRCo = HR.HRCo)
		                        AND HR.HRCo = @HRCo) GAP
                    WHERE @RangeLow between GAP.BeginGap and GAP.FinishGap
                        OR GAP.BeginGap between @RangeLow and GAP.FinishGap
                    ORDER BY BeginGap", new { HRCo = hrco, RangeLow = range.RangeLow, RangeHigh = range.RangeHigh })
                ?? throw new InvalidOperationException("No free HRRef is available within the requested range.");
        }

        /// <summary>
        /// Copies the PREH employee row into HRRM under the given HRCo and HRRef and returns the
        /// new row's identity. The caller owns the transaction and commits it.
        /// </summary>
        public int Save(EmployeeKey employeeKey, int hrref, JObject entryObject, IDbTransaction transaction)
        {
            var hrcoEntry = entryObject["HRCo"].Value<int>();

            // Most columns map by name and some are renamed, such as MidName to MiddleName and
            // Craft to StdCraft. The flag columns get fixed values, with ExistsInPR set to 'Y'.
            // SELECT @@IDENTITY returns the identity generated by this insert as the KeyID.
            int keyId = transaction.Connection.ExecuteScalar<int>(@"
                 INSERT dbo.HRRM (
	                    HRCo, HRRef, PRCo, PREmp, LastName, FirstName, MiddleName, SortName,
	                    Address, City, State, Zip, Address2, Phone, CellPhone, SSN, Race, Sex, BirthDate, HireDate,
	                    TermDate, PRGroup, PRDept, StdCraft, StdClass, StdInsCode, StdTaxState,
	                    StdUnempState, StdInsState, StdLocal, ActiveYN, ExistsInPR, NoContactEmplYN,
	                    DriveCoVehiclesYN,PhysicalYN, HandicapYN,RelativesYN,PassPort,
	                    NoRehireYN,W4CompleteYN, EarnCode, Suffix, OccupCat, CatStatus, Email, OTOpt, OTSched, Shift,
	                    HDAmt, F1Amt, LCFStock, LCPStock, WOTaxState, WOLocalCode, Country)
                 SELECT 
	                    @hrco, @hrref, PRCo, Employee,LastName,FirstName,MidName,SortName,
	                    Address,City,State,Zip,Address2,Phone,CellPhone,SSN,Race,Sex,BirthDate,HireDate,
	                    TermDate,PRGroup,PRDept,Craft,Class,InsCode,TaxState,
	                    UnempState, InsState, LocalCode, ActiveYN, 'Y', 'N',
	                    'N','N','N','N','N','N',
	                    'Y', EarnCode, Suffix, OccupCat,CatStatus, Email, OTOpt,
                        OTSched, Shift, HDAmt, F1Amt, LCFStock, LCPStock,
	                    WOTaxState, WOLocalCode, Country
                   FROM dbo.PREH WITH (NOLOCK) 
                  WHERE PRCo = @prco
                    AND Employee = @employee;

                 SELECT @@IDENTITY;", new { hrco = hrcoEntry, hrref = hrref, prco = employeeKey.PRCo.Value, employee = employeeKey.Employee.Value }, transaction);

            // Copies the employee's PRED rows into HRWI for deduction codes whose PRDL entry has
            // Method 'R' and DLType 'D'. A null MiscAmt or MiscAmt2 becomes 0, and when no rows
            // match, nothing is inserted.
            transaction.Connection.Execute(@"
                 INSERT dbo.HRWI (HRCo, HRRef, DednCode, FileStatus, RegExemp,AddionalExemp,OverrideMiscAmtYN,
	                    MiscAmt1,MiscFactor, AddonType, AddonRateAmt, MiscAmt2)
                 SELECT @hrco, @hrref, d.DLCode, d.FileStatus, d.RegExempts, d.AddExempts, d.OverMiscAmt, 
                        isnull(d.MiscAmt,0), d.MiscFactor, d.AddonType, d.AddonRateAmt, isnull(d.MiscAmt2, 0)
                   FROM dbo.PRED d WITH (NOLOCK)
                   JOIN dbo.PRDL l WITH (NOLOCK)
                     ON d.PRCo = l.PRCo AND d.DLCode = l.DLCode
                  WHERE d.PRCo = @prco AND d.Employee = @employee 
                    AND l.Method = 'R' AND l.DLType = 'D'",
                new { hrco = hrcoEntry, hrref = hrref, prco = employeeKey.PRCo.Value, employee = employeeKey.Employee.Value }, transaction);

            return keyId;
        }

        /// <summary>
        /// HRCo, the new HRRef and the HRRM KeyID go back as data. The cache change uses the
        /// payroll employee's KeyID from employeeKey, not keyId.
        /// </summary>
        private QueuedActionHandlerOutcome CreateResponse(JObject entryObject, EmployeeKey employeeKey, int hrRef, int keyId)
        {
            var hrco = entryObject["HRCo"].Value<int>();

            // Return the results:
            var outcomeSuccess = new EmployeeInitializeToHRActionSuccess()
            {
                HRCo = hrco,
                HRRef = hrRef,
                KeyID = keyId
            };

            // Trigger the queueing of a new cache change data record:
            var cacheChanges = GetCacheChanges(employeeKey.KeyID.Value, employeeKey.PRCo.Value);

            return QueuedActionHandlerOutcome.Successful(
                                data: outcomeSuccess,
                                cacheChanges: cacheChanges);
        }

        /// <summary>
        /// Re-reads the employee through EmployeesDataReader and wraps it as a single upsert keyed
        /// keyid/{keyId} in the pr/2/data/employees collection.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int keyId, int company)
        {
            var dataReader = new EmployeesDataReader(SystemConfig, Logger, new PriviNia.Core.SystemInterface.CacheWriterObjectConfig());

            // Get the latest:
            JObject employee = dataReader.GetEmployee(keyId);
            
            // Prepare the results:
            var changesByCollectionName = new Dictionary<string, List<CacheChange>>();

            // A missing employee yields an empty dictionary, so the outcome still succeeds but
            // carries no cache change.
            if (employee == null)
            {
                // Not sure what scenario this would be, so log a warning:
                Logger.Warn($"Could not find employee entry record for KeyId:{keyId}");
            }
            else
            {
                changesByCollectionName.Add(
                    "pr/2/data/employees",
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = employee,
                            Key = $"keyid/{keyId}",
                            Operation = "upsert"
                        }
                    });
            }

            return changesByCollectionName;
        }
    }

    /// <summary>
    /// Shape of an object-form HRRef, for example {default: next_within_range, range_low: 100,
    /// range_high: 199}. The only default values handled are default and next_within_range.
    /// </summary>
    public class HRCode
    {
        public string @default { get; set; }
        public int? range_low { get; set; }
        public int? range_high { get; set; }
    }
}
