/*
 * Reads EM equipment records from bEMEM and yields each row as a JObject. GetViewpointObjects asks
 * GetSqlString for the query and binds the configured companies and _keyId. _keyId is readonly and
 * never assigned, so the company-filtered, KeyID-ordered form is used. The column list lives in
 * the private EquipmentSqlString, so, unlike in the other EM readers, the bare SELECT text is not
 * exposed.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.EM;
using Velrilin.Attachments.Vista.ConfigModels;
using Autofac;
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Data.SqlClient;

//***Requirements***
//Naming class convention {TableName}DataReader
//Value to be pulled in memory from Viewpoint DB {DataObjectCacheEndpoint}
//Array of properties to be used for Where conditions when posting {UniqueProperties}

//***FYI***
//this code runs in parallel. don't create cross dependency

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM
{
    public class EquipmentDataReader : ViewpointDataReaderBase
    {
        public EquipmentDataReader(ViewpointSystemConfig systemConfig,
                                                IOrganizationContext organizationContext,
                                                ILogger logger,
                                                IHttpClientFactory httpClientFactory,
                                                ILifetimeScope autofac)
                                            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

        protected override string DataObjectCacheEndpoint => "Viewpoint/em/1/equipment";

        /// <summary>
        /// Rows are matched on KeyID alone, which is selected under the alias KeyId.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Null in every instance, since it is readonly and assigned nowhere.
        /// </summary>
        private readonly int? _keyId;

        protected override bool AuditCheck()
        {//there is currently no audit functionality
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {//there is currently no audit functionality
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Inside this iterator the connection opens on the first request for a row, and is
            // disposed when enumeration finishes or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                // Dapper expands @Companies into one parameter per company, and an empty list
                // returns no rows. Because reading is unbuffered, each wide row is materialized
                // only when the caller asks for it.
                var data = conn.QueryUnbuffered<Equipment>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId });
                foreach (var item in data)
                {
                    yield return JObject.FromObject(item);
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            if (keyId == null)
            {
                return EquipmentSqlString + " \r\n                        WHERE [EMCo] IN @Companies\r\n                        ORDER BY [KeyID]";
            }
            return EquipmentSqlString + " \r\n                    WHERE [KeyID] = @KeyID\r\n                    ORDER BY [KeyID]";
        }

        /// <summary>
        /// Most columns keep their names. Equipment is renamed EmEquipment, and UniqueAttchID and
        /// KeyID become UniqueAttchId and KeyId, for Dapper to map onto the Equipment model. The
        /// text ends in a space after the NOLOCK hint so the WHERE clause can follow. NOLOCK reads
        /// do not wait on writers' locks and may include uncommitted changes.
        /// </summary>
        private static string EquipmentSqlString => "SELECT [EMCo] [EMCo],\r\n          [Equipment] [EmEquipment],\r\n          [Location] [Location],\r\n          [Type] [Type],\r\n          [Department] [Department],\r\n          [Category] [Category],\r\n          [Manufacturer] [Manufacturer],\r\n          [Model] [Model],\r\n          [ModelYr] [ModelYr],\r\n          [VINNumber] [VINNumber],\r\n          [Description] [Description],\r\n          [Status] [Status],\r\n          [OdoReading] [OdoReading],\r\n          [OdoDate] [OdoDate],\r\n          [ReplacedOdoReading] [ReplacedOdoReading],\r\n          [ReplacedOdoDate] [ReplacedOdoDate],\r\n          [HourReading] [HourReading],\r\n          [HourDate] [HourDate],\r\n          [ReplacedHourReading] [ReplacedHourReading],\r\n          [ReplacedHourDate] [ReplacedHourDate],\r\n          [MatlGroup] [MatlGroup],\r\n          [FuelMatlCode] [FuelMatlCode],\r\n          [FuelCapacity] [FuelCapacity],\r\n          [FuelCapUM] [FuelCapUM],\r\n          [FuelUsed] [FuelUsed],\r\n          [EMGroup] [EMGroup],\r\n          [FuelCostCode] [FuelCostCode],\r\n          [FuelCostType] [FuelCostType],\r\n          [LastFuelDate] [LastFuelDate],\r\n          [AttachToEquip] [AttachToEquip],\r\n          [AttachPostRevenue] [AttachPostRevenue],\r\n          [JCCo] [JCCo],\r\n          [Job] [Job],\r\n          [PhaseGrp] [PhaseGrp],\r\n          [UsageCostType] [UsageCostType],\r\n          [WeightUM] [WeightUM],\r\n          [WeightCapacity] [WeightCapacity],\r\n          [VolumeUM] [VolumeUM],\r\n          [VolumeCapacity] [VolumeCapacity],\r\n          [Capitalized] [Capitalized],\r\n          [LicensePlateNo] [LicensePlateNo],\r\n          [LicensePlateState] [LicensePlateState],\r\n          [LicensePlateExpDate] [LicensePlateExpDate],\r\n          [IRPFleet] [IRPFleet],\r\n          [CompOfEquip] [CompOfEquip],\r\n          [ComponentTypeCode] [ComponentTypeCode],\r\n          [CompUpdateHrs] [CompUpdateHrs],\r\n          [CompUpdateMiles] [CompUpdateMiles],\r\n          [CompUpdateFuel] [CompUpdateFuel],\r\n          [PostCostToComp] [PostCostToComp],\r\n          [PRCo] [PRCo],\r\n          [Operator] [Operator],\r\n          [Shop] [Shop],\r\n          [GrossVehicleWeight] [GrossVehicleWeight],\r\n          [TareWeight] [TareWeight],\r\n          [Height] [Height],\r\n          [Wheelbase] [Wheelbase],\r\n          [NoAxles] [NoAxles],\r\n          [Width] [Width],\r\n          [OverallLength] [OverallLength],\r\n          [HorsePower] [HorsePower],\r\n          [TireSize] [TireSize],\r\n          [OwnershipStatus] [OwnershipStatus],\r\n          [InServiceDate] [InServiceDate],\r\n          [ExpLife] [ExpLife],\r\n          [ReplCost] [ReplCost],\r\n          [CurrentAppraisal] [CurrentAppraisal],\r\n          [SoldDate] [SoldDate],\r\n          [SalePrice] [SalePrice],\r\n          [PurchasedFrom] [PurchasedFrom],\r\n          [PurchasePrice] [PurchasePrice],\r\n          [PurchDate] [PurchDate],\r\n          [APCo] [APCo],\r\n          [VendorGroup] [VendorGroup],\r\n          [LeasedFrom] [LeasedFrom],\r\n          [LeaseStartDate] [LeaseStartDate],\r\n          [LeaseEndDate] [LeaseEndDate],\r\n          [LeasePayment] [LeasePayment],\r\n          [LeaseResidualValue] [LeaseResidualValue],\r\n          [ARCo] [ARCo],\r\n          [CustGroup] [CustGroup],\r\n          [Customer] [Customer],\r\n          [CustEquipNo] [CustEquipNo],\r\n          [MSTruckType] [MSTruckType],\r\n          [RevenueCode] [RevenueCode],\r\n          [Notes] [Notes],\r\n          [MechanicNotes] [MechanicNotes],\r\n          [JobDate] [JobDate],\r\n          [FuelType] [FuelType],\r\n          [UpdateYN] [UpdateYN],\r\n          [ShopGroup] [ShopGroup],\r\n          [IFTAState] [IFTAState],\r\n          [UniqueAttchID] [UniqueAttchId],\r\n          [LastUsedDate] [LastUsedDate],\r\n          [KeyID] [KeyId],\r\n          [ChangeInProgress] [ChangeInProgress],\r\n          [LastUsedEquipmentCode] [LastUsedEquipmentCode],\r\n          [LastEquipmentChangeDate] [LastEquipmentChangeDate],\r\n          [LastEquipmentChangeUser] [LastEquipmentChangeUser],\r\n          [EquipmentCodeChanges] [EquipmentCodeChanges],\r\n          [OriginalEquipmentCode] [OriginalEquipmentCode],\r\n          [ExpLifeTimeFrame] [ExpLifeTimeFrame],\r\n          [CrossReferenceUsage] [CrossReferenceUsage]\r\n          FROM [bEMEM] WITH (NOLOCK) ";
    }
}
