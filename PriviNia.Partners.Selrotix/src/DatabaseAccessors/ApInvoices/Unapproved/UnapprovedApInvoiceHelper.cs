/*
 * Gathers and fills in the data an unapproved accounts-payable invoice line needs, through Dapper
 * queries and stored procedures that all run on the caller's connection and transaction. Most
 * Process methods edit a line in place. They load a source record such as a job, inventory
 * location, PO item line, subcontract item or SM scope, and let the line's own tax code and type
 * win over the source's. When either side has a code, they set the tax fields with a rate from
 * GetTaxRate at the invoice date. Procedure wrappers read the return code, map outputs on zero and
 * otherwise throw with the procedure's message, while the Find and item lookups return null when
 * no single row matches.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using Dapper;
using PriviNia.Partners.Selrotix.ApInvoicing.Extentions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved
{
    /// <summary>
    /// Holds no state apart from one constant. No member opens, commits, rolls back or disposes the
    /// connection or transaction it is given, so those stay with the caller.
    /// </summary>
    public class UnapprovedApInvoiceHelper:IUnapprovedApInvoiceHelper
    {
        /// <summary>
        /// Compared with a PO line's ItemType in ProcessPurchaseOrderLineType to choose the SM work
        /// order branch, which then asks for the GL default with ApLineItemType.Workorder as the
        /// line type.
        /// </summary>
        private const int PoSmWorkOrderItemType = 6;

        /// <summary>
        /// QuerySingle throws InvalidOperationException when no bAPCO row, or more than one, exists
        /// for the company; columns map by name onto ApCompanyConfiguration, and columns with no
        /// matching member are ignored.
        /// </summary>
        public ApCompanyConfiguration GetApCompanyInformation(int apco, IDbTransaction trans, IDbConnection conn)
        {
            var query = "SELECT * FROM bAPCO WHERE APCo = @apco";
            return conn.QuerySingle<ApCompanyConfiguration>(query, new { apco }, transaction: trans);
        }

        /// <summary>
        /// Wraps the terms code in an otherwise empty ApVendorInvoiceVal so that type's
        /// CalculateHqPayTermDates extension can be reused with the invoice date; only payterms is
        /// set on the wrapper.
        /// </summary>
        public PayTermDates CalculateHqPayTermDates(string payterms, DateTime invoiceDate, IDbTransaction trans, IDbConnection conn)
        {
            var payTerms = new ApVendorInvoiceVal { payterms = payterms };
            return payTerms.CalculateHqPayTermDates(invoiceDate, trans, conn);
        }

        public ApVendorInvoiceVal GetVendorValuesForApUi(int apco, int vendorGroup, string vendor, DateTime invdate, IDbTransaction trans, IDbConnection conn)
        {
            ApVendorInvoiceVal result = new ApVendorInvoiceVal();
            // Anonymous object members become input parameters by name, so each member name must
            // stay the same as the procedure's parameter name.
            var param = new DynamicParameters(new
            {
                apco,
                invdate,
                vendorGroup,
                vendor,
                reftype = "X",
                refother = "Y"
            });
            // Each output is declared with a type and, for strings, a size; the size is the buffer
            // for the returned text, so a size smaller than the value would cut it short.
            param.Add("@vendorout", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@payterms", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            param.Add("@eft", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@v1099yn", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@v1099Type", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            param.Add("@v1099Box", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@holdyn", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@addnlinfo", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@address", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@city", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            param.Add("@state", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
            param.Add("@zip", dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            param.Add("@country", dbType: DbType.String, direction: ParameterDirection.Output, size: 2);
            param.Add("@taxid", dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            param.Add("@taxcode", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            param.Add("@apvmrefunqovr", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@SeparatePayInvYN", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@complied", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@cmacct", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@paycontrol", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            param.Add("@VendorABN", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            param.Add("@paymethod", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            // ReturnValue direction captures the procedure's RETURN status rather than an output
            // parameter; it is the value tested as the success flag below.
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute(
                    "bspAPVendorValForAPUI",
                    param,
                    trans,
                    commandType: CommandType.StoredProcedure
                    );

            // Outputs and the return value are only filled once Execute has finished, so these
            // reads must come after it.
            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                // vendorout and apvmrefunqovr are read as int, which needs a value from the
                // procedure, while v1099Box and cmacct are read as int? so a null output stays
                // null.
                result.vendorout = param.Get<int>("@vendorout");
                result.payterms = param.Get<string>("@payterms");
                result.eft = param.Get<string>("@eft");
                result.v1099yn = param.Get<string>("@v1099yn");
                result.v1099Type= param.Get<string>("@v1099Type");
                result.v1099Box= param.Get<int?>("@v1099Box");
                result.holdyn= param.Get<string>("@holdyn");
                result.addnlinfo = param.Get<string>("@addnlinfo");
                result.address = param.Get<string>("@address");
                result.city = param.Get<string>("@city");
                result.state = param.Get<string>("@state");
                result.zip= param.Get<string>("@zip");
                result.country = param.Get<string>("@country");
                result.taxid = param.Get<string>("@taxid");
                result.taxcode = param.Get<string>("@taxcode");
                result.apvmrefunqovr = param.Get<int>("@apvmrefunqovr");
                result.SeparatePayInvYN= param.Get<string>("@SeparatePayInvYN");
                result.complied = param.Get<string>("@complied");
                result.cmacct = param.Get<int?>("@cmacct");
                result.paycontrol = param.Get<string>("@paycontrol");
                result.VendorABN = param.Get<string>("@VendorABN");
                result.paymethod = param.Get<string>("@paymethod");
                result.msg= param.Get<string>("@msg");
                return result;
            }
            // On failure only the message is read; the other outputs are left unread.
            var errors = param.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Vendor Details. " + errors);
        }

        public APVendorAdditionalAddressVal GetVendorAdditionalAddressForApUi(int seq, int vendorGroup, int vendor, IDbTransaction trans, IDbConnection conn)
        {
            var result = new APVendorAdditionalAddressVal();
            var param = new DynamicParameters(new
            {
                seq,
                addrtype = "1",
                vendorGroup,
                vendor
            });
            param.Add("@name", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@address", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@addr2", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@city", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            param.Add("@state", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
            param.Add("@zip", dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            param.Add("@country", dbType: DbType.String, direction: ParameterDirection.Output, size: 2);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("bspAPAddtlAddrVal", param, trans, commandType: CommandType.StoredProcedure);


            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                result.Name = param.Get<string>("@name");
                result.Address = param.Get<string>("@address");
                result.Address2 = param.Get<string>("@addr2");
                result.City = param.Get<string>("@city");
                result.State = param.Get<string>("@state");
                result.Zip = param.Get<string>("@zip");
                result.Country = param.Get<string>("@country");
                result.Message = param.Get<string>("@msg");
                return result;
            }
            var errors = param.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Additional Address Info. " + errors);
        }

        public int GetNextUiSequence(int apco, DateTime uiMth, IDbTransaction trans,
            IDbConnection conn)
        {

            // The month is sent as the first day of the month with no time part, so any date
            // inside a month, such as the 17th at 3 p.m., is sent as the same value.
            var param = new DynamicParameters(new
            {
                apco = apco,
                uiMth = new DateTime(uiMth.Year, uiMth.Month, 1)
            });

            param.Add("@uiseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            
            conn.Execute("vspAPUIGetNextSeq", param, trans, commandType: CommandType.StoredProcedure);
            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                return param.Get<int>("@uiseq");
            }
            var errors = param.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Next UnApproved Invoice Sequence Number. " + errors);
        }

        /// <summary>
        /// Chooses the GL default request by the line's type and returns the GL account with a
        /// reviewer group. Job, inventory and equipment lines fall back to a reviewer group from
        /// the job, location or equipment department when the procedure returns a blank one.
        /// Material and work order lines return the procedure's pair as is, and any other line type
        /// returns (null, null) without touching the database.
        /// </summary>
        public (string glAccount, string reviewerGroup) GetDefaultGlAccountAndReviewerForInvoiceLine(
            CreateApUnapprovedInvoiceRequest invoice,
            ApUnapprovedInvoiceLine invoiceLineItem, 
            IDbTransaction trans,
            IDbConnection conn)
        {
            string glAccount = null;
            string reviewerGroup = null;

            // LineNote lines are resolved as Job lines, and EMWO lines as Equipment lines, because
            // the same lineType is sent to the procedure for each pair.
            switch (invoiceLineItem.LineType)
            {
                // The job's company is JCCo when set and APCo otherwise, and the same company is
                // used for the reviewer group fallback.
                case (int) ApLineItemType.Job:
                case (int) ApLineItemType.LineNote:
                    (glAccount, reviewerGroup) = GetDefaultGlAccountForAp(
                        trans,
                        conn,
                        apco: invoiceLineItem.JCCo ?? invoiceLineItem.APCo,
                        lineType: (int) ApLineItemType.Job,
                        job: invoiceLineItem.Job,
                        phasegrp: invoiceLineItem.PhaseGroup,
                        phase: invoiceLineItem.Phase,
                        jccosttype: invoiceLineItem.JCCType);
                    // A blank reviewer group from the procedure is replaced by the job's
                    // RevGrpInv, which may itself be null when the job is not found.
                    return 
                        (
                            glAccount, 
                            string.IsNullOrWhiteSpace(reviewerGroup) ? FindJobReviewerGroup(invoiceLineItem.JCCo ?? invoiceLineItem.APCo, invoiceLineItem.Job, trans, conn) : reviewerGroup
                        );

                // Company is INCo, or APCo when INCo is null; the fallback reviewer group comes
                // from the inventory location.
                case (int) ApLineItemType.Inventory:

                    (glAccount, reviewerGroup) = GetDefaultGlAccountForAp(
                        trans,
                        conn,
                        apco: invoiceLineItem.INCo ?? invoiceLineItem.APCo,
                        lineType: (int) ApLineItemType.Inventory,
                        location: invoiceLineItem.Loc,
                        material: invoiceLineItem.Material,
                        matlgroup: invoiceLineItem.MatlGroup);
                    return 
                        (
                            glAccount, 
                            string.IsNullOrWhiteSpace(reviewerGroup) ? FindInventoryReviewerGroup(invoiceLineItem.INCo ?? invoiceLineItem.APCo, invoiceLineItem.Loc, trans, conn) : reviewerGroup
                        );

                // Material lines use the AP company and the invoice header's Vendor rather than a
                // line field, and get no reviewer group fallback.
                case (int) ApLineItemType.Material:
                    return GetDefaultGlAccountForAp(
                        trans,
                        conn,
                        apco: invoiceLineItem.APCo,
                        lineType: (int) ApLineItemType.Material,
                        material: invoiceLineItem.Material,
                        matlgroup: invoiceLineItem.MatlGroup,
                        vendorgrp: invoiceLineItem.VendorGroup,
                        vendor: invoice.Vendor);

                // Both equipment line types ask with the Equipment line type and the EM company,
                // or APCo when EMCo is null; a blank reviewer group falls back to the equipment
                // department's group.
                case (int) ApLineItemType.Equipment:
                case (int) ApLineItemType.EMWO:
                    (glAccount, reviewerGroup) = GetDefaultGlAccountForAp(
                        trans,
                        conn,
                        apco: invoiceLineItem.EMCo ?? invoiceLineItem.APCo,
                        lineType: (int) ApLineItemType.Equipment,
                        emgroup: invoiceLineItem.EMGroup,
                        equip: invoiceLineItem.Equip,
                        emcosttype: invoiceLineItem.EMCType,
                        costcode: invoiceLineItem.CostCode);
                    return 
                        (
                            glAccount, 
                            string.IsNullOrWhiteSpace(reviewerGroup) ? FindEquipmentReviewerGroup(invoiceLineItem.EMCo ?? invoiceLineItem.APCo, invoiceLineItem.Equip, trans, conn) : reviewerGroup
                        );

                // The SM cost type goes in as text; string interpolation turns a null value into
                // an empty string.
                case (int) ApLineItemType.Workorder:
                    return GetDefaultGlAccountForAp(
                        trans,
                        conn,
                        apco: invoiceLineItem.APCo,
                        lineType: (int) ApLineItemType.Workorder,
                        smco: invoiceLineItem.SMCo,
                        smworkorder: invoiceLineItem.SMWorkOrder,
                        smscope: invoiceLineItem.Scope,
                        smcosttype: $"{invoiceLineItem.SMCostType}");

                default:
                    return (glAccount, reviewerGroup);
            }
        }

        public (string glAccount, string reviewerGroup)
            GetDefaultGlAccountForAp(
                IDbTransaction trans,
                IDbConnection conn,
                int apco, 
                int lineType,
                string job = null,
                int? phasegrp = null,
                string phase = null,
                int? jccosttype = null,
                string location = null,
                string material = null,
                int? matlgroup = null,
                int? vendorgrp = null,
                int? vendor = null,
                int? emgroup = null,
                string equip = null,
                int? emcosttype = null,
                string costcode = null,
                int? smco = null,
                int? smworkorder = null,
                int? smscope = null,
                string smcosttype = null)
        {


            // The anonymous member names are sent as parameter names, so each must match the
            // procedure's parameter; null values are sent as well, not left out.
            var param = new DynamicParameters(new
            {
                lineType,
                apco,
                job,
                phasegrp,
                phase,
                jccosttype,
                location,
                material,
                matlgroup,
                vendorgrp,
                vendor,
                emgroup,
                equip,
                emcosttype,
                costcode,
                smco,
                smworkorder,
                smscope,
                smcosttype
            });
            param.Add("@smglco", dbType: DbType.Int32, direction: ParameterDirection.Output);
            // The account output holds up to 20 characters and the reviewer group up to 10.
            param.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            param.Add("@reviewergroup", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);


            conn.Execute(
                "vspAPGLAcctDefaultGet",
                param,
                trans,
                commandType: CommandType.StoredProcedure
            );
            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                // Either value may be null on success; callers test the reviewer group with
                // IsNullOrWhiteSpace before falling back.
                return 
                (
                    param.Get<string>("@glacct"), 
                    param.Get<string>("@reviewergroup")
                );
            }
            var errors = param.Get<string>("@msg");
            throw new BatchInsertException("Error getting company configuration for Ap Invoice Line. " + errors);

        }

        /// <summary>
        /// Every listed line type calls the company overload with the AP company and the line's own
        /// type, so the cases only decide which types get a result; any other value returns null
        /// and runs no query.
        /// </summary>
        public ApLineCompanyConfiguration GetApLineCompanyConfiguration(ApUnapprovedInvoiceLine line, IDbTransaction trans, IDbConnection conn)
        {
            switch (line.LineType)
            {
                case (int)ApLineItemType.Job:
                case (int)ApLineItemType.PurchaseOrder:
                case (int)ApLineItemType.LineNote:
                    return GetApLineCompanyConfiguration(line.APCo, line.LineType, trans, conn);
                case (int)ApLineItemType.Inventory:
                    return GetApLineCompanyConfiguration(line.APCo, line.LineType, trans, conn);
                case (int)ApLineItemType.Material:
                    return GetApLineCompanyConfiguration(line.APCo, line.LineType, trans, conn);
                case (int)ApLineItemType.Equipment:
                case (int)ApLineItemType.EMWO:
                    return GetApLineCompanyConfiguration(line.APCo, line.LineType, trans, conn);
                case (int)ApLineItemType.Workorder:
                    return GetApLineCompanyConfiguration(line.APCo, line.LineType, trans, conn);
                default:
                    return null;
            }
        }

        public ApLineCompanyConfiguration GetApLineCompanyConfiguration(int company, int lineType, IDbTransaction trans,IDbConnection conn)
        {
            var param = new DynamicParameters(new
            {
                company,
                lineType
            });
            param.Add("@glco", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@glcostoveride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@matlgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@phasegrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@taxgrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@emgrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@burdenyn", dbType: DbType.String,direction: ParameterDirection.Output, size: 1);
            param.Add("@allowcostcodechg", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@vendorgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@emcomatllastusedyn", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue  );


            conn.Execute(
                "vspAPCompanyValWithInfo",
                param,
                trans,
                commandType: CommandType.StoredProcedure
            );
            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                // glco and emgrp are read as int? and may be null; matlgroup, phasegrp, taxgrp and
                // vendorgroup are read as int, so the procedure must return a value for them.
                return new ApLineCompanyConfiguration
                {
                    glco = param.Get<int?>("@glco"),
                    glcostoveride = param.Get<string>("@glcostoveride"),
                    matlgroup = param.Get<int>("@matlgroup"),
                    phasegrp = param.Get<int>("@phasegrp"),
                    taxgrp = param.Get<int>("@taxgrp"),
                    emgrp = param.Get<int?>("@emgrp"),
                    burdenyn = param.Get<string>("@burdenyn"),
                    allowcostcodechg = param.Get<string>("@allowcostcodechg"),
                    vendorgroup = param.Get<int>("@vendorgroup"),
                    emcomatllastusedyn = param.Get<string>("@emcomatllastusedyn"),
                    msg = param.Get<string>("@msg")
                };
            }
            var errors = param.Get<string>("@msg");
            throw new BatchInsertException("Error getting company configuration for Ap Invoice Line. " + errors);

        }

        /// <summary>
        /// Sets a job line's tax fields from the job's default tax code and the line's own values.
        /// When neither side has a code, the method returns without changing the line. For example,
        /// a job code with TaxType 3 and a line with no code or type gives the line the job's code,
        /// type 3 and a rate at the invoice date.
        /// </summary>
        public void ProcessJobLLineType(ApUnapprovedInvoiceLine apLine, int vendor, int vendorGroup, DateTime invDate,
            IDbTransaction trans, IDbConnection conn)
        {
            // Starts empty so that, if GetTaxInfo throws and the error is only written to the
            // console, TaxCode and TaxType are null and only the line's values count.
            var taxInfo = new CommitmentTaxInfo();
            try
            {
                // Uses JCCo as given, with no fallback to APCo, and passes the line's TaxGroup as
                // the group for GetTaxInfo's rate lookup.
                taxInfo = GetTaxInfo(apLine.Job, apLine.JCCo, vendor, vendorGroup, apLine.TaxGroup, trans, conn);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error Getting Tax Details: " + exception.Message);
            }

            // True when either the job or the line supplies a non-blank code.
            var taxesProvided = !string.IsNullOrWhiteSpace(taxInfo.TaxCode) || !string.IsNullOrWhiteSpace(apLine.TaxCode);

            // A line code overrides the job's, and a line type overrides the type GetTaxInfo
            // chose.
            if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
            {
                taxInfo.TaxCode = apLine.TaxCode;
            }

            if (apLine.TaxType != null)
            {
                taxInfo.TaxType = apLine.TaxType;
            }

            if (!taxesProvided)
            {
                return;
            }

            apLine.TaxCode = taxInfo.TaxCode;
            // A line code with no job code leaves TaxType null here, so the line gets 1.
            apLine.TaxType = taxInfo.TaxType ?? 1; //Defaulted since we found a taxcode.
            // Any rate from GetTaxInfo is not used; the rate is fetched again for the final code,
            // type and invoice date, and TaxGroup.Value requires the line to already carry a tax
            // group.
            apLine.TaxRate = GetTaxRate(apLine.TaxCode, invDate, apLine.TaxGroup.Value, apLine.TaxType.Value, trans,
                conn) ?? 0;
        }

        /// <summary>
        /// Reads the material's record at the inventory location and sets the line's tax fields
        /// when the material is taxable there or the line has a code. Returns the material's
        /// LastECM, or null with the line unchanged when no single matching row exists.
        /// </summary>
        public char? ProcessInventoryLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate, IDbTransaction trans,
            IDbConnection conn)
        {
            var inCompany = default(int?);
            // The inventory company falls back to APCo when INCo is null.
            inCompany = apLine.INCo ?? apLine.APCo;

            var materialDetails = FindMaterialDetailsForInventoryLine(inCompany, apLine.Material, apLine.Loc,
                apLine.MatlGroup, trans,
                conn);
            if (materialDetails != null)
            {
                // A material flagged Taxable = "Y" makes the line taxable even without a tax code
                // on the line, when the location has one. In that case the location's TaxCode is used.
                var taxesProvided = (materialDetails.Taxable == "Y" && !string.IsNullOrWhiteSpace(materialDetails.TaxCode)) || !string.IsNullOrWhiteSpace(apLine.TaxCode);

                // A line code replaces the location's in the record before it is copied back, so
                // the line keeps its own code.
                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                {
                    materialDetails.TaxCode = apLine.TaxCode;
                }

                if (taxesProvided)
                {

                    // Only the line's own TaxType is considered here; with none, 1 is used.
                    apLine.TaxType = apLine.TaxType ?? 1; //Defaulted since we found a taxcode.
                    apLine.TaxCode = materialDetails.TaxCode;
                    // Here the tax group comes from the location when it has one, replacing any
                    // group already on the line.
                    apLine.TaxGroup = materialDetails.TaxGroup ?? apLine.TaxGroup;

                    apLine.TaxRate = GetTaxRate(apLine.TaxCode, invDate, apLine.TaxGroup.Value, apLine.TaxType.Value,
                        trans, conn) ?? 0;
                }

                // LastECM is returned whether or not tax was set.
                return materialDetails?.LastECM;
            }

            return null;
        }


        /// <summary>
        /// Delegates to the SetEmWorkOrderDetailsIfNotProvided extension on the line, passing only
        /// the transaction.
        /// </summary>
        public void ProcessEMWorkOrderLineType(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn)
        {
            apLine.SetEmWorkOrderDetailsIfNotProvided(trans);
        }

        /// <summary>
        /// Fills a PO line from its PO item line and PO header. Posting fields such as job, phase,
        /// company codes, material, location, equipment and SM references are copied over the
        /// line's values, while Units and UnitCost are kept when given. It then applies the tax
        /// pattern with the PO line as source, sets GL account and reviewer group by the PO item's
        /// type, and sets the discount from the header's pay terms.
        /// </summary>
        public void ProcessPurchaseOrderLineType(ApUnapprovedInvoiceLine apLine, int vendor, DateTime invDate,
            IDbTransaction trans, IDbConnection conn)
        {
            // An item line is looked up only when PO and item are present and the item line is
            // missing; a provided item line is used as is.
            if (apLine.PO != null && apLine.POItem != null && apLine.POItemLine == null)
            {
                apLine.POItemLine = GetItemLineIfNotProvided(apLine, trans, conn);
            }

            // Without an item line the PO record cannot be matched, so the line is left as it came
            // in.
            if (apLine.POItemLine == null)
            {
                return;
            }

            var poDetails = GetPurchaseOrderItem(apLine, trans, conn);

            // These assignments replace values on the line even when the line already had them, so
            // the PO is the source for these fields.
            apLine.JCCo = poDetails.JCCo;
            apLine.Job = poDetails.Job;
            apLine.Phase = poDetails.Phase;
            apLine.JCCType = poDetails.JCCType;
            apLine.ItemType = poDetails.ItemType;
            // ECM is stored as text; a null CurECM gives null.
            apLine.ECM = poDetails.CurECM?.ToString();
            apLine.CostCode = poDetails.CostCode;
            apLine.SMCo = poDetails.SMCo;
            apLine.EMCo = poDetails.EMCo;
            apLine.EMGroup = poDetails.EMGroup;
            apLine.MatlGroup = poDetails.MatlGroup;
            apLine.INCo = poDetails.INCo;
            apLine.GLCo = poDetails.GLCo;
            apLine.Material = poDetails.Material;
            apLine.UM = poDetails.UM;
            // Example: Units null and CurUnits 12.5 gives 12.5; both null gives 0.0000. A Units
            // value on the line always wins.
            apLine.Units = apLine.Units ?? (poDetails.CurUnits ?? 0.0000M);
            apLine.UnitCost = apLine.UnitCost ?? (poDetails.CurUnitCost ?? 0.0000M);
            apLine.Loc = poDetails.Loc;
            apLine.Equip = poDetails.Equip;
            apLine.CostCode = poDetails.CostCode;
            apLine.EMCType = poDetails.EMCType;
            apLine.CompType = poDetails.CompType;
            apLine.Component = poDetails.Component;
            apLine.WO = poDetails.WO;
            apLine.WOItem = poDetails.WOItem;
            apLine.SMWorkOrder = poDetails.SMWorkOrder;
            apLine.Scope = poDetails.SMScope;

            var taxesProvided = !string.IsNullOrWhiteSpace(poDetails.TaxCode) || !string.IsNullOrWhiteSpace(apLine.TaxCode);

            if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
            {
                poDetails.TaxCode = apLine.TaxCode;
            }

            if (apLine.TaxType != null)
            {
                poDetails.TaxType = apLine.TaxType;
            }

            if (taxesProvided)
            {
                // The tax group always comes from the PO line, even when only the invoice line had
                // a code, replacing any group already on the invoice line; its Value is then
                // needed by GetTaxRate.
                apLine.TaxGroup = poDetails.TaxGroup;
                apLine.TaxCode = poDetails.TaxCode;
                apLine.TaxType = poDetails.TaxType ?? 1;
                apLine.TaxRate = GetTaxRate(apLine.TaxCode, invDate, apLine.TaxGroup.Value, apLine.TaxType.Value, trans, conn) ?? 0;

            }

            // The GL default and reviewer group are chosen by the PO item's type, not the invoice
            // line's LineType; types outside these branches skip the lookup and keep the line's
            // GLAcct until the fallback below.
            if (poDetails.ItemType == (int)ApLineItemType.Job)
            {
                var defaultGlAndReviewerGroup = GetDefaultGlAccountForAp(
                    trans,
                    conn,
                    apco: apLine.JCCo ?? apLine.APCo,
                    lineType: (int) ApLineItemType.Job,
                    job: apLine.Job,
                    phasegrp: apLine.PhaseGroup,
                    phase: apLine.Phase,
                    jccosttype: apLine.JCCType
                    );
                apLine.GLAcct = defaultGlAndReviewerGroup.glAccount;
                // Reviewer group order: one already on the line, then the procedure's non-blank
                // group, then the job's RevGrpInv. Only null counts as missing on the line, so an
                // empty string there is kept.
                apLine.ReviewerGroup = apLine.ReviewerGroup ?? (string.IsNullOrWhiteSpace(defaultGlAndReviewerGroup.reviewerGroup) ? FindJobReviewerGroup(apLine.JCCo ?? apLine.APCo, apLine.Job, trans, conn) : defaultGlAndReviewerGroup.reviewerGroup);
            }
            else if (poDetails.ItemType == (int)ApLineItemType.Inventory)
            {
                var defaultGlAndReviewerGroup = GetDefaultGlAccountForAp(
                    trans,
                    conn,
                    apco: apLine.INCo ?? apLine.APCo,
                    lineType: (int)ApLineItemType.Inventory,
                    location: apLine.Loc,
                    material: apLine.Material,
                    matlgroup: apLine.MatlGroup
                );
                apLine.GLAcct = defaultGlAndReviewerGroup.glAccount;
                // Same order as the job branch, with the inventory location's group as the last
                // fallback.
                apLine.ReviewerGroup = apLine.ReviewerGroup ?? (string.IsNullOrWhiteSpace(defaultGlAndReviewerGroup.reviewerGroup) ? FindInventoryReviewerGroup(apLine.INCo ?? apLine.APCo, apLine.Loc, trans, conn) : defaultGlAndReviewerGroup.reviewerGroup);
            }
            else if (poDetails.ItemType == (int)ApLineItemType.Material)
            {
                var defaultGlAccount = GetDefaultGlAccountForAp(
                    trans,
                    conn,
                    apco: apLine.APCo,
                    lineType: (int)ApLineItemType.Material,
                    material: apLine.Material,
                    matlgroup: apLine.MatlGroup,
                    vendorgrp: apLine.VendorGroup,
                    vendor: vendor
                );
                apLine.GLAcct = defaultGlAccount.glAccount;
                // No lookup fallback here: the line's reviewer group is kept, else the procedure's
                // is used, even if blank.
                apLine.ReviewerGroup = apLine.ReviewerGroup ?? defaultGlAccount.reviewerGroup;
            }
            else if (poDetails.ItemType == (int)ApLineItemType.EMWO ||
                     poDetails.ItemType == (int)ApLineItemType.Equipment)
            {
                // EMWO and equipment items both ask with the Equipment line type; the equipment
                // department's group is the last fallback.
                var defaultGlAndReviewerGroup = GetDefaultGlAccountForAp(
                    trans,
                    conn,
                    apco: apLine.EMCo ?? apLine.APCo,
                    lineType: (int)ApLineItemType.Equipment,
                    emgroup: apLine.EMGroup,
                    equip: apLine.Equip,
                    emcosttype: apLine.EMCType,
                    costcode: apLine.CostCode
                );
                apLine.GLAcct = defaultGlAndReviewerGroup.glAccount;
                apLine.ReviewerGroup = apLine.ReviewerGroup ?? (string.IsNullOrWhiteSpace(defaultGlAndReviewerGroup.reviewerGroup) ? FindEquipmentReviewerGroup(apLine.EMCo ?? apLine.APCo, apLine.Equip, trans, conn) : defaultGlAndReviewerGroup.reviewerGroup);
            }
            else if (poDetails.ItemType == PoSmWorkOrderItemType)
            {
                // Asks with the Workorder line type and the SM company, work order and scope
                // copied from the PO above.
                var defaultGlAndReviewerGroup = GetDefaultGlAccountForAp(
                    trans,
                    conn,
                    apco: apLine.APCo,
                    lineType: (int)ApLineItemType.Workorder,
                    smco: apLine.SMCo,
                    smworkorder: apLine.SMWorkOrder,
                    smscope: apLine.Scope,
                    smcosttype: apLine.SMCostType.ToString()
                );
                apLine.GLAcct = defaultGlAndReviewerGroup.glAccount;
                apLine.ReviewerGroup = apLine.ReviewerGroup ?? defaultGlAndReviewerGroup.reviewerGroup;
            }

            // The PO line's own GL account is used only when no branch set one and the line had
            // none; a blank account is not replaced.
            apLine.GLAcct = apLine.GLAcct ?? poDetails.GLAcct;
            // The discount is set from the PO header's pay terms by an extension on the line,
            // after all other fields are in place.
            apLine.SetDiscountByPayTermsOrDefault(poDetails.PayTerms, trans);
        }

        public int? GetItemLineIfNotProvided(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn)
        {
            var param = new DynamicParameters(new
            {
                poitem = apLine.POItem,
                po = apLine.PO,
                poco = apLine.APCo

            });

            param.Add("@POItemLineOut", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("bspPOItemValAP", param, trans, commandType: CommandType.StoredProcedure);

            var rc = param.Get<int>("@rcode");
            if (rc == 0)
            {
                return param.Get<int?>("@POItemLineOut");
            }
            var errors = param.Get<string>("@msg");
            throw new InvalidOperationException("Error getting PO Item Line: " + errors);
        }

        /// <summary>
        /// Fills a subcontract line's job fields from the subcontract item only where the line
        /// lacks them, applies the tax pattern with the item as source, and sets the discount from
        /// the subcontract header's pay terms. A JCCo of 0 counts as missing, as null does; for Job
        /// and Phase a blank string counts as missing.
        /// </summary>
        public void ProcessSubcontractLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate,
            IDbTransaction trans, IDbConnection conn)
        {
            var subcontractDetails = GetSubcontractItem(apLine, trans, conn);

            apLine.JCCo = apLine.JCCo == null || apLine.JCCo == 0 ? subcontractDetails.JCCo : apLine.JCCo;
            apLine.Job = string.IsNullOrWhiteSpace(apLine.Job) ? subcontractDetails.Job : apLine.Job;
            apLine.Phase = string.IsNullOrWhiteSpace(apLine.Phase) ? subcontractDetails.Phase : apLine.Phase;
            apLine.JCCType = apLine.JCCType == null ? subcontractDetails.JCCType : apLine.JCCType;


            var taxesProvided = !string.IsNullOrWhiteSpace(subcontractDetails.TaxCode) ||
                                !string.IsNullOrWhiteSpace(apLine.TaxCode);

            if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
            {
                subcontractDetails.TaxCode = apLine.TaxCode;
            }

            if (apLine.TaxType != null)
            {
                subcontractDetails.TaxType = apLine.TaxType;
            }

            if (taxesProvided)
            {
                // The tax group always comes from the subcontract item, even when only the line
                // had a code.
                apLine.TaxGroup = subcontractDetails.TaxGroup;
                apLine.TaxCode = subcontractDetails.TaxCode;
                // Type order: the line's, then the item's, then 1; e.g. line null and item 2 gives
                // 2.
                apLine.TaxType = subcontractDetails.TaxType ?? 1;
                apLine.TaxRate = GetTaxRate(apLine.TaxCode, invDate, apLine.TaxGroup.Value, apLine.TaxType.Value,
                    trans, conn) ?? 0;
            }
            apLine.SetDiscountByPayTermsOrDefault(subcontractDetails.PayTerms, trans);
        }

        /// <summary>
        /// Applies the tax pattern with the SM work order scope as source; when no single scope row
        /// matches, the line is left unchanged.
        /// </summary>
        public void ProcessSMWorkOrderLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate,
            IDbTransaction trans, IDbConnection conn)
        {
            var smwo = GetSmWorkOrderScope(apLine, trans, conn);
            if (smwo == null)
            {
                return;
            }
            var taxesProvided = !string.IsNullOrWhiteSpace(smwo.TaxCode) ||
                                !string.IsNullOrWhiteSpace(apLine.TaxCode);

            if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
            {
                smwo.TaxCode = apLine.TaxCode;
            }

            if (apLine.TaxType != null)
            {
                smwo.TaxType = apLine.TaxType;
            }

            if (taxesProvided)
            {
                // The scope's group replaces the line's, even when only the line had a code.
                apLine.TaxGroup = smwo.TaxGroup;
                apLine.TaxCode = smwo.TaxCode;
                apLine.TaxType = smwo.TaxType ?? 1;
                apLine.TaxRate = GetTaxRate(apLine.TaxCode, invDate, apLine.TaxGroup.Value, apLine.TaxType.Value,
                    trans, conn) ?? 0;
            }
        }

        /// <summary>
        /// Applies the vendor's default tax code and group to a line. A line code wins over the
        /// vendor's, but the group always comes from the vendor. When neither has a code the line
        /// is left unchanged, and TaxType keeps the line's value or becomes 1.
        /// </summary>
        public void ApplyCommonTaxLogic(ApUnapprovedInvoiceLine apLine, int vendor, int vendorGroup, DateTime invDate,
            IDbTransaction trans, IDbConnection conn)
        {
            // Throws when the vendor record is not found, since the lookup uses QuerySingle.
            var taxDetails = GetTaxDetailsFromVendor(vendor, vendorGroup, trans, conn);

            var taxesProvided = !string.IsNullOrWhiteSpace(taxDetails.TaxCode) || !string.IsNullOrWhiteSpace(apLine.TaxCode);

            if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
            {
                taxDetails.TaxCode = apLine.TaxCode;
            }

            if (taxesProvided)
            {
                apLine.TaxType = apLine.TaxType ?? 1;
                apLine.TaxCode = taxDetails.TaxCode;
                apLine.TaxGroup = taxDetails.TaxGroup;
                apLine.TaxRate = GetTaxRate(taxDetails.TaxCode, invDate, taxDetails.TaxGroup, apLine.TaxType.Value, trans, conn) ?? 0;
            }
        }

        /// <summary>
        /// Reads with NOLOCK, so it does not wait on locks held by other transactions; QuerySingle
        /// throws InvalidOperationException when the vendor is missing or matched more than once.
        /// </summary>
        public VendorTaxDetails GetTaxDetailsFromVendor(int vendor, int vendorGroup, IDbTransaction trans, IDbConnection conn)
        {
            var query = "select TaxCode,TaxGroup from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor";
            return conn.QuerySingle<VendorTaxDetails>(query, new { vendor, vendorGroup }, transaction: trans);
        }

        public decimal? GetTaxRate(string taxcode, DateTime compdate, int taxgroup, int taxtype, IDbTransaction trans,
            IDbConnection conn)
        {
            var param = new DynamicParameters(new
            {
                taxtype,
                taxgrp = taxgroup,
                effectivedate = compdate,
                taxcode = taxcode
            });

            param.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("vspAPHQTaxCodeVal", param, trans, commandType: CommandType.StoredProcedure);

            var rc = param.Get<int>("@rcode");

            if (rc == 0)
            {
                return (decimal)param.Get<double>("@taxrate");
            }

            var errors = param.Get<string>("@msg");
            throw new InvalidOperationException("Error getting Tax Rate: " + errors);
        }

        /// <summary>
        /// True only when the company's UseTaxDiscountYN is exactly "Y"; "N", null, any other text
        /// or a missing company row all give false.
        /// </summary>
        public bool UseTaxDiscount(int apco, IDbTransaction trans, IDbConnection conn)
        {
            var apcoQuery = "SELECT UseTaxDiscountYN FROM bAPCO WHERE APCo = @apco";
            return conn.ExecuteScalar<string>(apcoQuery, new {apco}, transaction: trans) == "Y";
        }

        /// <summary>
        /// Works out a job's default tax code, its tax type and its rates. A blank code returns
        /// zero rates and a null type with no further queries. Otherwise the type comes from the
        /// company's HQ country and the rates from vspHQTaxCodeVal, whose nonzero return code
        /// throws a BatchInsertException.
        /// </summary>
        public CommitmentTaxInfo GetTaxInfo(string job, int? company, int? vendor, int? vendorGroup, int? taxGroup, IDbTransaction trans,
            IDbConnection conn, bool isSubcontract = false)
        {
            var info = new CommitmentTaxInfo();
            // BaseTaxOn 'V' always takes the vendor's code, even null; 'O' takes the vendor's
            // unless it is null, then the job's; other values keep the job's. Example: 'O' with
            // job code J1 and vendor code null gives J1. A subcontract call on a job with UseTaxYN
            // 'N' ends with null, and a missing job leaves every variable null so the vendor is
            // not read.
            var taxCodeQuery = @"declare @basetaxon varchar(1),@taxcode varchar(100),@useDefaultTaxCode varchar(1);
	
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

            // Buffered reads the whole result before returning; only the single scalar is used.
            info.TaxCode = conn.ExecuteScalar<string>(
                new CommandDefinition(taxCodeQuery, new { job, company, vendor, vendorGroup, isSubcontract },
                    transaction: trans, flags: CommandFlags.Buffered));

            if (string.IsNullOrWhiteSpace(info.TaxCode))
            {
                info.GstTaxRate = 0;
                info.TaxRate = 0;
                info.TaxType = null;
                return info;
            }

            // An HQ company with DefaultCountry 'US' gives type 1 and any other country gives 3;
            // the company is the job's company.
            info.TaxType = conn.ExecuteScalar<int>("SELECT TaxType = CASE WHEN DefaultCountry = 'US' THEN 1 ELSE 3 END FROM bHQCO WHERE HQCo = @company", new { company }, transaction: trans);

            // The rate lookup uses the caller's taxGroup, not a group read from the job or vendor.
            var dynParam = new DynamicParameters(new { taxgrp = taxGroup, taxcode = info.TaxCode, TaxType = info.TaxType });

            dynParam.Add("@gstrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            dynParam.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            dynParam.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            dynParam.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("vspHQTaxCodeVal", dynParam, trans, commandType: CommandType.StoredProcedure);
            
            var rc = dynParam.Get<int>("@rcode");
            if (rc == 0)
            {
                // Both rates come back as double and are cast to decimal.
                info.GstTaxRate = (decimal) dynParam.Get<double>("@gstrate");
                info.TaxRate = (decimal) dynParam.Get<double>("@taxrate");
                return info;
            }

            var errors = dynParam.Get<string>("@msg");
            throw new BatchInsertException("Error getting default tax information: " + errors);
        }

        /// <summary>
        /// Joins the material at the location with the location and the HQ material to get LastECM,
        /// the location's TaxGroup and TaxCode and the material's Taxable flag. QuerySingle throws
        /// InvalidOperationException on zero or several rows, which is turned into null; other
        /// errors, such as SQL failures, still propagate.
        /// </summary>
        public InventoryLineMaterialDetail FindMaterialDetailsForInventoryLine(int? inCo, string material, string location,
            int? matlGroup, IDbTransaction trans, IDbConnection conn)
        {
            const string query = @"SELECT bINMT.LastECM,
             bINLM.TaxGroup,
             bINLM.TaxCode,
             bHQMT.Taxable
            FROM bINMT 
            INNER JOIN bINLM ON
            bINMT.Loc = bINLM.Loc
            AND bINMT.INCo = bINLM.INCo
            INNER JOIN bHQMT ON
            bINMT.Material = bHQMT.Material
            AND bINMT.MatlGroup = bHQMT.MatlGroup
            WHERE bINMT.INCo = @inCo
            AND bINMT.Loc = @location 
            AND bINMT.MatlGroup = @matlGroup 
            AND bINMT.Material = @material";

            try
            {
                var data = conn.QuerySingle<InventoryLineMaterialDetail>(query,
                    new {inCo, location, matlGroup, material}, transaction: trans);
                return data;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds an EM work order item's equipment, cost code and work order, trimming the work
        /// order on both sides before comparing. QuerySingleOrDefault gives null for no row, and
        /// several rows raise InvalidOperationException, also turned into null; a null wo throws
        /// NullReferenceException from Trim, which is not caught.
        /// </summary>
        public EquipmentWorkOrderItemDetail FindEMWIData(int? emCo, string wo, int? woItem, IDbTransaction trans, IDbConnection conn)
        {
            const string query = @"SELECT Equipment, CostCode, WorkOrder
            FROM bEMWI
            WHERE EMCo = @emCo
            AND LTRIM(RTRIM(WorkOrder)) = @wo 
            AND WOItem = @woItem";

            try
            {
                var data = conn.QuerySingleOrDefault<EquipmentWorkOrderItemDetail>(query,
                    new { emCo, wo=wo.Trim(), woItem }, transaction: trans);
                return data;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the reviewer group of the department the equipment belongs to; null when the
        /// equipment or its department is not found, several rows match or the group is null.
        /// </summary>
        public string FindEquipmentReviewerGroup(int? emCo, string equipment, IDbTransaction trans, IDbConnection conn)
        {
            const string query = @"SELECT bEMDM.ReviewerGroup 
            FROM bEMEM 
            INNER JOIN bEMDM ON 
            bEMEM.EMCo = bEMDM.EMCo 
            AND bEMEM.Department = bEMDM.Department
            WHERE bEMEM.EMCo = @emCo
            AND bEMEM.Equipment = @equipment";

            try
            {
                return conn.QuerySingleOrDefault<string>(query, new { emCo, equipment}, transaction: trans);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the inventory location's reviewer group, or null when the location is not found,
        /// matches more than once or has none.
        /// </summary>
        public string FindInventoryReviewerGroup(int? inCo, string location, IDbTransaction trans, IDbConnection conn)
        {
            const string query = @"SELECT bINLM.ReviewerGroup 
            FROM bINLM 
            WHERE bINLM.INCo = @inCo
            AND bINLM.Loc = @location";

            try
            {
                return conn.QuerySingleOrDefault<string>(query, new { inCo, location }, transaction: trans);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the job's RevGrpInv column as its reviewer group, or null when the job is not
        /// found, matches more than once or the column is null.
        /// </summary>
        public string FindJobReviewerGroup(int? jcCo, string job, IDbTransaction trans, IDbConnection conn)
        {
            const string query = @"SELECT bJCJM.RevGrpInv 
            FROM bJCJM 
            WHERE bJCJM.JCCo = @jcCo
            AND bJCJM.Job = @job";

            try
            {
                return conn.QuerySingleOrDefault<string>(query, new { jcCo, job }, transaction: trans);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the PO item line with fields from its item (UM, material, current units, unit
        /// cost, ECM and EMGroup) and its header (PayTerms). The PO company is POCo, or JCCo when
        /// POCo is null, and the PO number is trimmed on both sides of the match. Zero or several
        /// rows return null; a null PO throws NullReferenceException, which is not caught.
        /// </summary>
        public PurchaseOrderItemDetail GetPurchaseOrderItem(ApUnapprovedInvoiceLine apLine, IDbTransaction trans,
            IDbConnection conn)
        {
            try
            {
                const string query = @"SELECT 
                        line.POCo,line.PO,line.POItem,line.POItemLine,
                        line.ItemType,line.JCCo,line.Job,line.Phase,line.JCCType,
                        line.TaxGroup,line.TaxType,line.TaxCode,line.TaxRate,line.Loc,item.EMGroup,
                        line.Equip,line.CostCode,line.EMCType,line.CompType,line.Component,
                        line.WO,line.WOItem,line.SMCo,line.SMWorkOrder,line.SMScope,
                        line.EMCo, line.INCo, line.GLCo,line.GLAcct,
                        item.UM, item.Material,item.MatlGroup,item.CurUnits,item.CurUnitCost,item.CurECM,head.PayTerms
                        FROM vPOItemLine line
                        INNER JOIN bPOIT item
                        ON item.PO = line.PO AND item.POItem = line.POItem AND item.POCo = line.POCo
                        INNER JOIN bPOHD head
                        ON head.PO = item.PO AND head.POCo = item.POCo
                        WHERE 
                        line.POCo = @poco and LTRIM(RTRIM(line.PO)) = @po and line.POItem = @PoItem AND line.POItemLine = @PoItemLine";

                var data = conn.QuerySingle<PurchaseOrderItemDetail>(query,
                    new {poco = apLine.POCo ?? apLine.JCCo, po = apLine.PO.Trim(), apLine.POItem, apLine.POItemLine},
                    transaction: trans);
                return data;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// The subcontract company is taken from JCCo, or from APCo when JCCo is null or 0. The SL
        /// number is trimmed for matching, and a null SL throws, which is not caught.
        /// </summary>
        public SubcontractItemDetail GetSubcontractItem(ApUnapprovedInvoiceLine apLine, IDbTransaction trans,
            IDbConnection conn)
        {
            try
            {
                // Joins the item to its header only to return the header's PayTerms; zero or
                // several matching rows make QuerySingle throw InvalidOperationException, returned
                // as null.
                const string query =
                    @"SELECT item.SL, item.SLItem, item.JCCo, item.Job, item.Phase, item.JCCType,item.TaxGroup,item.TaxType,item.TaxCode,item.TaxRate,head.PayTerms FROM bSLIT item INNER JOIN bSLHD head ON item.SL = head.SL AND item.SLCo = head.SLCo WHERE item.SLCo = @Slco AND LTRIM(RTRIM(item.SL)) = @Sl AND item.SLItem = @SlItem";
                var data = conn.QuerySingle<SubcontractItemDetail>(query,
                    new {Slco = apLine.JCCo == null || apLine.JCCo == 0 ? apLine.APCo : apLine.JCCo, Sl = apLine.SL.Trim(), apLine.SLItem},
                    transaction: trans);
                return data;
            }
            catch (InvalidOperationException)
            {
                return null;

            }
        }
        /// <summary>
        /// Loads an SM work order scope by exact company, work order and scope; returns null when
        /// no row or several rows match, which ProcessSMWorkOrderLineType treats as nothing to do.
        /// </summary>
        public SmWorkOrderScopeDetail GetSmWorkOrderScope(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn)
        {
            try
            {
                const string query = @"SELECT SMCo, WorkOrder, Scope, TaxType, TaxGroup, TaxRate,TaxCode FROM vSMWorkOrderScope WHERE SMCo = @smco AND WorkOrder = @smWorkOrder AND Scope = @scope";

                var data = conn.QuerySingle<SmWorkOrderScopeDetail>(query,
                    new { smco = apLine.SMCo, smWorkOrder = apLine.SMWorkOrder, scope = apLine.Scope },
                    transaction: trans);
                return data;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
