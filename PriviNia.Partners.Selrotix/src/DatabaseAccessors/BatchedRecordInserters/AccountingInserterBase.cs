using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Data;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    public abstract class AccountingInserterBase<TBatch> where TBatch : ViewpointRecordBase
    {
        protected string ConnectionString { get; }
        public HQCoRecord CompanyConfig { get; }
        protected string TableName { get; }
        public DateTime BatchMonth { get; }
        protected ILogger Log { get; }

        protected AccountingInserterBase(ILogger logger, string connectionString, HQCoRecord companyConfig, string batchTableName,
            DateTime batchMonth)
        {
            Log = logger;
            ConnectionString = connectionString;
            CompanyConfig = companyConfig;
            TableName = batchTableName;
            BatchMonth = new DateTime(batchMonth.Year, batchMonth.Month, 1);
        }

        protected int GetVendorNumberByKeyId(IDbTransaction trans, long keyId)
        {
            return trans.Connection.ExecuteScalar<int>("SELECT Vendor FROM bAPVM WHERE KeyID = @keyId", new {keyId}, trans);
        }

        protected char GetPayMethodFromVendorByKeyId(IDbTransaction trans, long keyId)
        {
            return trans.Connection.ExecuteScalar<char>("SELECT PayMethod FROM bAPVM WHERE KeyID = @keyId", new { keyId }, trans);
        }

        protected string GetDefaultGlAccountForJobAndPhase(string jobNumber, int jobCompany, string phaseNumber,
            int phaseGroup, int costType, IDbTransaction trans)
        {
            var parms = new DynamicParameters(new
                {co = jobCompany, job = jobNumber, phasegroup = phaseGroup, phase = phaseNumber, ctype = costType, option = "N"});
            parms.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            trans.Connection.Execute("bspJCCAGlacctDflt", parms, trans, commandType: CommandType.StoredProcedure);

            if (parms.Get<int>("@rcode") == 0)
            {
                string glAccount = parms.Get<string>("@glacct");
                if (string.IsNullOrEmpty(glAccount))
                {
                    throw new BatchInsertException(
                        $"Unable to find a GL Account for Job {jobNumber}, Phase {phaseNumber}, cost type {costType}.");
                }
                return glAccount;
            }
            else
            {
                var errorMessage = parms.Get<string>("@msg");
                var logMessage =
                    $"Error Getting Default GL Account For Job: {jobNumber} Phase:{phaseNumber} Cost Type: {costType}: {errorMessage}";
                Log.Error(logMessage);
                throw new BatchInsertException(logMessage);
            }
        }

        protected CommitmentTaxInfo GetTaxInfo(string job, int company, int vendor, int vendorGroup, int taxGroup,
            IDbTransaction trans, bool isSubcontract = false, int? taxType = null)
        {
            CommitmentTaxInfo info = new CommitmentTaxInfo();

            string taxSql = @"declare @basetaxon varchar(1),@taxcode varchar(100),@useDefaultTaxCode varchar(1);
	
	                        select @basetaxon=BaseTaxOn, @taxcode=TaxCode, @useDefaultTaxCode = UseTaxYN
	                        from bJCJM with (nolock) where JCCo=@company and Job=@job
	                        if @basetaxon = 'V'
		                        begin
			                        select @taxcode=TaxCode
			                        from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor
		                        end
  
	                        if @basetaxon = 'O'
		                        begin
			                        select @taxcode=isnull(TaxCode, @taxcode)
			                        from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor
		                        end
	                        if (@useDefaultTaxCode = 'N' AND @isSubcontract = 1)
		                        begin
			                        select @taxcode = null
		                        end
                        select @taxcode;";

            info.TaxCode = trans.Connection.ExecuteScalar<string>(new CommandDefinition(taxSql, new { job, company, vendor, vendorGroup, isSubcontract }, trans));

            if (string.IsNullOrWhiteSpace(info.TaxCode))
            {
                info.GstTaxRate = 0;
                info.TaxRate = 0;
                info.TaxType = null;
                return info;
            }

            info.TaxType = taxType ?? trans.Connection.ExecuteScalar<int>("SELECT TaxType = CASE WHEN DefaultCountry = 'US' THEN 1 ELSE 3 END FROM bHQCO WHERE HQCo = @company", new { company }, trans);
            var parms = new DynamicParameters(new { taxgroup = taxGroup, taxcode = info.TaxCode, taxtype = info.TaxType });
            parms.Add("@gstrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            parms.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            parms.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            trans.Connection.Execute("vspHQTaxCodeVal", parms, trans, commandType: CommandType.StoredProcedure);

            if (parms.Get<int>("@rcode") == 0)
            {
                info.GstTaxRate = (decimal)parms.Get<double>("@gstrate");
                info.TaxRate = (decimal)parms.Get<double>("@taxrate");
                return info;
            }
            else
            {
                var errorMessage = parms.Get<string>("@msg");
                Log.Error($"Error getting Tax Rates: {errorMessage}");
                throw new BatchInsertException($"Error getting default tax information: {errorMessage}");
            }
        }

        protected string GetDefaultGlAccountForInventory(int inCo, string location, string material, int matlgroup,
            IDbTransaction trans)
        {
            var parms = new DynamicParameters(new { inco = inCo, loc = location, matl = material, matlgroup, option = "N" });
            parms.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            trans.Connection.Execute("bspINGlacctDflt", parms, trans, commandType: CommandType.StoredProcedure);

            if (parms.Get<int>("@rcode") == 0)
            {
                string glAccount = parms.Get<string>("@glacct");
                if (string.IsNullOrEmpty(glAccount))
                {
                    throw new BatchInsertException(
                        $"Unable to find a GL Account for Location {location}, Material {material}, MaterialGroup {matlgroup}.");
                }
                return glAccount;
            }
            else
            {
                var errorMessage = parms.Get<string>("@msg");
                var logMessage =
                    $"Error Getting Default GL Account for Location {location}, Material {material}, MaterialGroup {matlgroup}.: {errorMessage}";
                Log.Error(logMessage);
                throw new BatchInsertException(logMessage);
            }
        }

        protected string GetDefaultGlAccountForEquipment(int emco, int emgroup, int? costtype, string costcode,
            string equipment, IDbTransaction trans)
        {
            var parms = new
                DynamicParameters(new {emco, emgroup, costtype, costcode, equipment, option = "N"});
            parms.Add("@gltransacct", dbType: DbType.String, direction: ParameterDirection.Output,
                size: 255);
            parms.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            trans.Connection.Execute("bspEMGlacctDflt", parms, trans, commandType: CommandType.StoredProcedure);

            if (parms.Get<int>("@rcode") == 0)
            {
                string glAccount = parms.Get<string>("@gltransacct");
                if (string.IsNullOrEmpty(glAccount))
                {
                    throw new BatchInsertException(
                        $"Unable to find a GL Account for EMCo {emco}, EMGroup {emgroup}, CostType {costtype}, CostCode {costcode}, Equipment {equipment}.");
                }
                return glAccount;
            }
            else
            {
                var errorMessage = parms.Get<string>("@msg");
                var logMessage =
                    $"Error Getting Default GL Account for EMCo {emco}, EMGroup {emgroup}, CostType {costtype}, CostCode {costcode}, Equipment {equipment}: {errorMessage}";
                Log.Error(logMessage);
                throw new BatchInsertException(logMessage);
            }
        }

        protected VendorTaxDetails GetTaxDetailsFromVendor(int vendor, int vendorGroup, IDbTransaction trans)
        {
            string sql =
                $"select TaxCode,TaxGroup from bAPVM with (nolock) where VendorGroup = @vendorGroup and Vendor = @vendor";
            return trans.Connection.QuerySingle<VendorTaxDetails>(sql, new {vendor, vendorGroup}, trans);
        }

        protected string GetDefaultGlAccountForSmWorkOrder(string smWorkOrder, int smCo, int? smScope, int? smCostType,
            IDbTransaction trans, int smGlCo)
        {
            var parms = new DynamicParameters(new
            {
                rstype = 8, wo = Convert.ToInt32(smWorkOrder),
                smco = smCo, scope = smScope, sctype = smCostType.ToString(), glco = smGlCo, option = ""
            });
            parms.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            trans.Connection.Execute("vspAPGLAcctDefaultGet", parms, trans, commandType: CommandType.StoredProcedure);

            if (parms.Get<int>("@rcode") == 0)
            {
                string glAccount = parms.Get<string>("@glacct");
                if (string.IsNullOrEmpty(glAccount))
                {
                    throw new BatchInsertException(
                        $"Unable to find a GL Account for SMWO {smWorkOrder}, SMCompany {smCo}, SMScope {smScope}, SM cost type {smCostType}.");
                }
                return glAccount;
            }
            else
            {
                var errorMessage = parms.Get<string>("@msg");
                var logMessage =
                    $"Error Getting Default GL Account For SMWO {smWorkOrder}, SMCompany {smCo}, SMScope{smScope}, SM cost type {smCostType}: {errorMessage}";
                Log.Error(logMessage);
                throw new BatchInsertException(logMessage);
            }
        }

        protected class VendorTaxDetails
        {
            public string TaxCode { get; set; }
            public int TaxGroup { get; set; }
        }
    }
}
