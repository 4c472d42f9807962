/*
 * Prepares a job-costed purchase order line. It looks up the line's GL account through a stored
 * procedure. When the line has no tax code, it derives one from the job and vendor setup and then
 * fetches that code's rates. All queries run on the caller's connection and transaction, and the
 * line item passed in is changed in place and also returned. A missing GL account or a failed tax
 * code validation throws, and the exception is not caught here.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    /// <summary>
    ///     Line type for Jobs
    /// </summary>
    public class Job : IPurchaseOrderLineItem
    {
        /// <summary>
        ///     Must be implemented by children, which define the fields to send when the source field is a Job field
        /// </summary>
        /// <param name="purchaseOrder">Base PO object to pull PO fields from</param>
        /// <param name="poEntryLineItem">Base line item object to pull job fields from</param>
        /// <param name="conn">The open, connection to use to run all queries</param>
        /// <param name="trans">The open, in progress transaction for all queries and database changes to run through</param>
        public PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder,
            PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans)
        {
            // The cost type is passed as text, and Posting is fixed at "N" for the default GL
            // account lookup.
            var p = new DynamicParameters(new
            {
                Co = purchaseOrder.Co,
                Job = poEntryLineItem.Job,
                PhaseGroup = poEntryLineItem.PhaseGroup,
                Phase = poEntryLineItem.Phase,
                CostType = poEntryLineItem.JccType.ToString(),
                Posting = "N"
            });

            var glAcct = GlAccountGetter.Get("bspJCCAGlacctDflt", p, conn, trans);

            // A null, empty or whitespace GL account aborts the line with a message naming the
            // job, phase and cost type.
            if (string.IsNullOrWhiteSpace(glAcct))
                throw new Exception("Unable to find a GL Account for Job " + poEntryLineItem.Job +
                                    ", Phase " + poEntryLineItem.Phase + ", cost type " +
                                    poEntryLineItem.JccType.ToString() + ".");

            poEntryLineItem.GlAcct = glAcct;

            // A tax code already on the line is kept, and none of the tax fields are recalculated
            // in that case.
            if (string.IsNullOrWhiteSpace(poEntryLineItem.TaxCode))
            {
                // Tax defaults come from the purchase order header's Job, not the line's Job, and
                // isSubcontract keeps its false default.
                var taxInfo = GetTaxInfo(purchaseOrder.Job, purchaseOrder.Co, purchaseOrder.Vendor,
                    (int) purchaseOrder.VendorGroup, poEntryLineItem.TaxGroup, conn, trans);
                // Tax is the original cost times the rate. For example, a cost of 1000 at a rate
                // of 0.0825 gives 82.50. When no tax code is found the rate is zero, and so is the
                // tax.
                poEntryLineItem.OrigTax = poEntryLineItem.OrigCost * taxInfo.TaxRate;
                poEntryLineItem.GstRate = taxInfo.GstTaxRate;
                poEntryLineItem.TaxRate = taxInfo.TaxRate;
                poEntryLineItem.TaxCode = taxInfo.TaxCode;
                poEntryLineItem.TaxType = taxInfo.TaxType;
            }

            return poEntryLineItem;
        }

        /// <summary>
        /// A new list is built on every read, so a caller can change its copy without affecting
        /// later reads.
        /// </summary>
        public List<string> LineItemFields => new List<string>
        {
            "JCCo",
            "Job",
            "Phase",
            "JCCType",
            "PhaseGroup",
            "VendorGroup"
        };

        /// <summary>
        /// Resolves a tax code in SQL, then validates it and reads its rates through
        /// vspHQTaxCodeVal.
        /// </summary>
        protected CommitmentTaxInfo GetTaxInfo(string job, int company, int? vendor, int vendorGroup,
            int? taxGroup, SqlConnection conn, SqlTransaction trans, bool isSubcontract = false)
        {
            var taxInfo = new CommitmentTaxInfo();

            // The script starts from the job's own tax code. BaseTaxOn 'V' replaces it with the
            // matching vendor row's code, null included, while 'O' uses the vendor's code only
            // when that code is not null. For subcontracts on a job whose UseTaxYN is 'N', the
            // code is cleared, which leads to zero rates below.
            const string taxCodeSql =
                @"declare @basetaxon varchar(1),@taxcode varchar(100),@useDefaultTaxCode varchar(1);
	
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

            taxInfo.TaxCode = conn.ExecuteScalar<string>(taxCodeSql,
                new {company, vendor = vendor, vendorGroup, job, isSubcontract}, trans);

            // A blank tax code gives zero GST and tax rates and a null tax type, and the
            // validation procedure is not called.
            if (string.IsNullOrWhiteSpace(taxInfo.TaxCode))
            {
                taxInfo.GstTaxRate = decimal.Zero;
                taxInfo.TaxRate = decimal.Zero;
                taxInfo.TaxType = null;
                return taxInfo;
            }

            // The tax type is 1 when the company's default country is 'US', and 3 otherwise.
            taxInfo.TaxType = conn.ExecuteScalar<int>(
                "SELECT TaxType = CASE WHEN DefaultCountry = 'US' THEN 1 ELSE 3 END FROM HQCO WHERE HQCo = @company",
                new {company}, trans);

            var p = new DynamicParameters(new
            {
                taxGroup,
                taxCode = taxInfo.TaxCode,
                taxType = taxInfo.TaxType
            });

            // The procedure returns its rates and message through output parameters and its status
            // as the return value, so all four must be registered before Execute.
            p.Add("@gstrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            p.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("vspHQTaxCodeVal", p, trans, commandType: CommandType.StoredProcedure);

            // A return code of 0 means the code was accepted, and the double rates are cast to
            // decimal. Any other code throws with the procedure's message.
            if (p.Get<int>("@rcode") == 0)
            {
                taxInfo.GstTaxRate = (decimal) p.Get<double>("@gstrate");
                taxInfo.TaxRate = (decimal) p.Get<double>("@taxrate");
            }
            else
            {
                var error = p.Get<string>("@msg");
                throw new Exception("Error getting default tax information: " + error);
            }

            return taxInfo;
        }
    }
}
