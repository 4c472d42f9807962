/*
 * Reads accounting-period rows through the AP ODBC accessor and turns each into a JSON token with
 * an id, a description, the current period and the period before it. Each period's end date is a
 * month/day/year string. GetSage300Objects checks that the period code is 1 to 12 before calling
 * GetPeriodEndDate, so that helper's throw is not reached from here. When the current period is 1,
 * the previous period wraps to 12 and its end date comes from the prior-year column rather than
 * the current-year columns.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.DataAccess.DatabaseModels;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.accounting_periods
{
    public class AccountingPeriodDataReader : Sage300DataReaderBase
    {
        private readonly ISage300ApOdbcAccessor _sage300ApOdbcAccessor;

        public AccountingPeriodDataReader(ISage300ApOdbcAccessor sage300ApOdbcAccessor, Sage300SystemConfig systemConfig) : base(systemConfig)
        {
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
        }

        /// <summary>
        /// Output tokens are keyed by their "id" property, which holds Account_Prefix_A from the
        /// row.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "id" };

        /// <summary>
        /// This is an iterator, so the accessor query runs only when the sequence is first
        /// enumerated, not when this method is called.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var accountingPeriods = _sage300ApOdbcAccessor.GetAccountingPeriods();

            foreach (var dbRecord in accountingPeriods)
            {
                var accountingPeriod = new AccountingPeriod
                {
                    Id = dbRecord.Account_Prefix_A,
                    Description = dbRecord.Account_Prefix_A_Description
                };

                var currentPeriod = dbRecord.Period_Code;

                // Rows whose period code is outside 1 to 12 are skipped with no token and no
                // error.
                if (currentPeriod >= 1 && currentPeriod <= 12)
                {
                    var previousPeriod = currentPeriod - 1;

                    var usePreviousPeriodEndDate = false;

                    // Example: code 1 gives previous code 12 with the end date from
                    // Period_End_12__1_Yr_Ago; code 5 gives previous code 4 with the end date from
                    // Period_End_4__Current.
                    if (previousPeriod == 0)
                    {
                        previousPeriod = 12;
                        usePreviousPeriodEndDate = true;
                    }

                    accountingPeriod.CurrentPeriod = new AccountingPeriod_Period
                    {
                        Code = currentPeriod,
                        EndDate = GetPeriodEndDate(dbRecord, currentPeriod).ToString("MM/dd/yyyy")
                    };

                    accountingPeriod.PreviousPeriod = new AccountingPeriod_Period
                    {
                        Code = previousPeriod,
                        EndDate = usePreviousPeriodEndDate 
                            ? dbRecord.Period_End_12__1_Yr_Ago.ToString("MM/dd/yyyy")
                            : GetPeriodEndDate(dbRecord, previousPeriod).ToString("MM/dd/yyyy")
                    };

                    yield return JToken.FromObject(accountingPeriod);
                }
            }
        }

        /// <summary>
        /// Maps a period code to the matching current-year end-date column; any code other than 1
        /// to 12 throws ArgumentOutOfRangeException.
        /// </summary>
        private DateTime GetPeriodEndDate(AccountingPeriodFromDb dbRecord, int currentPeriod)
        {
            switch (currentPeriod)
            {
                case 1: return dbRecord.Period_End_1__Current;
                case 2: return dbRecord.Period_End_2__Current;
                case 3: return dbRecord.Period_End_3__Current;
                case 4: return dbRecord.Period_End_4__Current;
                case 5: return dbRecord.Period_End_5__Current;
                case 6: return dbRecord.Period_End_6__Current;
                case 7: return dbRecord.Period_End_7__Current;
                case 8: return dbRecord.Period_End_8__Current;
                case 9: return dbRecord.Period_End_9__Current;
                case 10: return dbRecord.Period_End_10__Current;
                case 11: return dbRecord.Period_End_11__Current;
                case 12: return dbRecord.Period_End_12__Current;
                default: throw new ArgumentOutOfRangeException($"Expected accounting period to be between 1 - 12 but got {currentPeriod}.");
            }
        }
    }

    /// <summary>
    /// Shape serialized for each row; the JsonProperty names set the lower-case keys in the output.
    /// </summary>
    public class AccountingPeriod
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("currentPeriod")]
        public AccountingPeriod_Period CurrentPeriod { get; set; }
        [JsonProperty("previousPeriod")]
        public AccountingPeriod_Period PreviousPeriod { get; set; }
    }

    /// <summary>
    /// One period inside an AccountingPeriod: its numeric code and its already formatted end-date
    /// string.
    /// </summary>
    public class AccountingPeriod_Period
    {
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("endDate")]
        public string EndDate { get; set; }
    }
}
