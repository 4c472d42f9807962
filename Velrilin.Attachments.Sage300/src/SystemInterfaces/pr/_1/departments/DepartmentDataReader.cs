/*
 * Supplies the department rows of PRS_SYSTEM__DEPARTMENT to Sage300DataReaderBase as JSON objects,
 * keyed and sorted by the Department column.
 */
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Tools.RXml;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.departments
{
    public class DepartmentDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<DepartmentDto> _sageDataPayGroup;

        /// <summary>
        /// Shared by UniqueProperties and OrderByFields, so the key the base class uses and the
        /// read order stay the same column.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Department" };

        public DepartmentDataReader(Sage300SystemConfig systemConfig, ISageData<DepartmentDto> sageDataPayGroup) : base(systemConfig)
        {
            _sageDataPayGroup = sageDataPayGroup;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayGroups();
        }

        /// <summary>
        /// Reads the department table with no where clause, so every department row is returned,
        /// ordered by Department.
        /// </summary>
        private IEnumerable<JObject> GetPayGroups()
        {
            var pars = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__DEPARTMENT",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataPayGroup.ReadJObject(pars);
        }
    }
}
