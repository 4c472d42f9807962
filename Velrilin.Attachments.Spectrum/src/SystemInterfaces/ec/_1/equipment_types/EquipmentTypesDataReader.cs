/*
 * Reads equipment-type rows for one Spectrum company through the base data reader. It uses a fixed
 * column list held in a constant, so the query text is the same on every call and only the company
 * code varies.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_types
{
    public class EquipmentTypesDataReader : SpectrumDataReaderBase
    {
        public EquipmentTypesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// The explicit column list fixes the set of JSON properties, so columns that the table
        /// holds but the list omits never reach the output. Adding a field here adds it to every
        /// emitted object. The table is read with NOLOCK, so uncommitted rows can appear.
        /// </summary>
        private const string QUERY = @"SELECT
            Company_Code,
            Equipment_Type,
            Equipment_Type_Description,
            GL_Debit_Depreciation,
            GL_Credit_Account,
            GL_Debit_Licensing,
            GL_Credit_Licensing,
            GL_Debit_Insurance,
            GL_Credit_Insurance_Account,
            Equipment_Type_Class,
            Schedule_Move,
            Equipment_Type_Attachable,
            Equipment_Type_Exclusion,
            Equipment_Type_WC_Tracking,
            Equipment_Type_Attrib_Tracking,
            Equipment_Type_Comp_Tracking,
            Equipment_Type_Stat_Tracking,
            Equipment_Type_HWeek,
            Equipment_Type_MWeek,
            Equipment_Type_KWeek,
            Hilti_OnTrack
        FROM
            EC_EQUIPMENT_TYPE_MC with (NOLOCK)
        WHERE
            Company_Code = @CompanyCode
        ORDER BY
            Company_Code;";

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(QUERY, new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
