using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time
{
    /// <summary>
    /// Decides which optional columns the daily time view exposes and builds the parameter object
    /// the update uses as its source of values.
    /// </summary>
    public static class KDS
    {
        /// <summary>
        /// Presence of every one of these columns in the view is the test for the Employee Portal;
        /// a single missing column counts as not installed.
        /// </summary>
        private static readonly List<string> EMPLOYEE_PORTAL_AVAIABLE_COLUMNS
            = new List<string>
            {
                    "JCJMKeyID",
                    "JCJPKeyID",
                    "SMWorkOrderScopeID",
                    "SMPayType",
                    "SMTripID",
                    "StartGPSLong",
                    "StartGPSLat",
                    "StopGPSLong",
                    "StopGPSLat",
                    "AddedToHQBCKeyID",
                    "DateCreated",
                    "DateModified",
                    "CreatedByUserKeyID",
                    "ModifiedByUserKeyID",
            };

        /// <summary>
        /// Employee Portal (KDS) must be installed for this to be true;
        /// </summary>
        /// <param name="tableColumns"></param>
        /// <returns></returns>
        public static bool IsEmployeePortalInstalled(IEnumerable<string> tableColumns) =>
            EMPLOYEE_PORTAL_AVAIABLE_COLUMNS.All(c => tableColumns.Contains(c));

        /// <summary>
        /// Builds the existing record using the input.
        /// </summary>
        /// <remarks>
        /// Employee Portal (KDS) must be uninstalled for this to be accurate
        /// </remarks>
        /// <param name="input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object NoKDSQueryParams(InputBase input, DailyTimeItem? key = null)
        {
            // The nested portal object is dropped here so its values never reach the update
            // parameters when the portal columns are absent.
            var asJObject = JObject.FromObject(input);
            asJObject.Remove("__KDSProperties");
            return BuildEmployeeDailyTime(key, asJObject);
        }

        /// <summary>
        /// Builds the existing record using the input and the provided KDS properties.
        /// </summary>
        /// <remarks>
        /// Employee Portal (KDS) must be installed for this to be accurate
        /// </remarks>
        /// <param name="input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object WithKDSQueryParams(InputBase input, DailyTimeItem? key = null)
        {
            // Portal values are flattened onto the top level so each becomes a parameter named
            // after its column, which matches the SET clause built by the handler.
            var asJObject = JObject.FromObject(input);
            // add the properties from __KDSProperties first
            if (asJObject.Value<JObject>(InputBase.KDS_PROPERTY) is JObject kdsProps)
                foreach (var prop in kdsProps)
                    asJObject[prop.Key] = prop.Value;

            // remove __KDSProperties
            asJObject.Remove(InputBase.KDS_PROPERTY);

            // The key is applied after flattening, so a portal property that shares a key column
            // name is overwritten by the looked-up key.
            return BuildEmployeeDailyTime(key, asJObject);
        }

        #region Help Methods

        /// <summary>
        /// Start and stop keep only their time of day and take the record's date, so a start of
        /// 1900-01-01 07:30 on a record dated 2020-05-04 becomes 2020-05-04 07:30.
        /// </summary>
        private static EmployeeDailyTime NormalizeStartStopTime(EmployeeDailyTime input, DailyTimeItem? key = null)
        {
            // With no key the date is truncated to midnight; with a key the date comes from the
            // database row and is left as read.
            if (key == null)
                input.Date = input.Date.Date;
            // Null start or stop times stay null so the update can clear the column.
            if(input.StartTime != null)
                input.StartTime = input.Date.Date.Add(input.StartTime.Value.TimeOfDay);
            if(input.StopTime != null)
                input.StopTime = input.Date.Date.Add(input.StopTime.Value.TimeOfDay);
            return input;
        }

        /// <summary>
        /// Returns an EmployeeDailyTime typed as object so Dapper binds every property, including
        /// ones not in the SET clause.
        /// </summary>
        private static object BuildEmployeeDailyTime(DailyTimeItem? key, JObject asJObject)
        {
            // The looked-up key replaces any identifying values from the input, so the WHERE
            // clause targets the row that was found rather than what was sent.
            if (key != null)
            {
                // update key
                asJObject["KeyID"] = key.KeyID;
                asJObject["PRCo"] = key.PRCo;
                asJObject["Employee"] = key.Employee;
                asJObject["Date"] = key.Date;
                asJObject["Seq"] = key.Seq;
            }
            // Properties absent from the JSON keep their defaults; only columns named in the SET
            // clause are written, so those defaults are never saved.
            var c = asJObject.ToObject<EmployeeDailyTime>();
            return NormalizeStartStopTime(c, key);
        }

        #endregion
    }
}
