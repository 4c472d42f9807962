/*
 * Fills in defaults on an accounts-payable invoice line form, working on form properties looked up
 * by sequence number or by name within a caller-supplied database transaction. Each public method
 * first checks whether its target property already holds a value and leaves entered values alone.
 * The default is then picked from related properties according to the line type and, for PO lines,
 * the PO item type. Some choices are checked against or fetched from the database: tax codes
 * through a HQTX lookup, item details through FormValidationProcedure, and the GL account through
 * the vspAPGLAcctDefaultGet stored procedure.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    using Velrilin.Attachments.Vista.FormTooling;
    using Dapper;
    using PriviNia.Core.Extensions;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Form subclass whose methods share the form's properties; a value one method sets, such as
    /// TaxType or Discount, is read later by others, so the caller's call order matters.
    /// </summary>
    public class ApLineForm : Form
    {
        /// <summary>
        /// Picks the pay type for the line. It may first default the pay category, then chooses
        /// between a pay-category-specific pay type and an AP-level pay type. Which pair it uses
        /// depends on the line type.
        /// </summary>
        public void SetPayTypes(
            int lineTypeSeq,
            int poLineTypeSeq,
            int payCatSeq,
            int payTypeSeq,
            int payCatExpPayTypeSeq,
            int payCatJobPayTypeSeq,
            int payCatSubPayTypeSeq,
            int payCatSMPayTypeSeq,
            int apJobPayTypeSeq,
            int apExpPayTypeSeq,
            int apSubPayTypeSeq,
            int apSMPayTypeSeq,
            int apUsingPayCatSeq,
            int apDfltPayCatSeq,
            IDbTransaction transaction
        )
        {
            // An already-set pay type is never overwritten, so nothing below runs in that case.
            var payType = GetProperty(payTypeSeq);

            if (payType.IsSet)
            {
                // No need to do anything.
                return;
            }

            var autoPopDfltPayCat = GetProperty(apUsingPayCatSeq);
            var payCat = GetProperty(payCatSeq);
            // The default pay category is applied only when the AP setting flag is exactly "Y" and
            // the line has no pay category yet; "y", blank or an unset flag leave it empty.
            if (autoPopDfltPayCat.IsSet 
                && autoPopDfltPayCat.GetValue<string>() == "Y"
                && !payCat.IsSet)
            {
                var dfltPayCat = GetProperty(apDfltPayCatSeq).Value;
                // A null, empty or whitespace default is skipped, so an empty AP default never
                // overwrites the blank category.
                if (!string.IsNullOrWhiteSpace(dfltPayCat?.ToString()))
                {
                    this.SetFormPropertyAndActivate(payCatSeq, dfltPayCat, transaction);
                    ValidateProperty(payCatSeq);
                }
            }

            // The category is read again because the block above may have just filled it, and its
            // IsSet result decides the source of every pay type below.
            payCat = GetProperty(payCatSeq);
            
            // If the text does not parse as a LineType, TryParse leaves lt at the enum's default
            // value, and the switch then handles that value like any other.
            Enum.TryParse(GetProperty(lineTypeSeq).Value.ToString(), out LineType lt);
            Enum.TryParse(GetProperty(poLineTypeSeq).Value?.ToString(), out POLineType plt);
            object payTypeVal;
            // In every branch a set pay category supplies the payCat* pay type, and an unset one
            // falls back to the ap* pay type. Job lines use the job pair, SL the subcontract pair
            // and SM the SM pair. PO lines pick by PO item type, and all other line types use the
            // expense pair.
            switch (lt)
            {
                case LineType.Job:
                    payTypeVal = payCat.IsSet 
                        ? GetProperty(payCatJobPayTypeSeq).Value
                        : GetProperty(apJobPayTypeSeq).Value;
                    break;

                case LineType.Inventory:
                    payTypeVal = payCat.IsSet 
                        ? GetProperty(payCatExpPayTypeSeq).Value 
                        : GetProperty(apExpPayTypeSeq).Value;
                    break;

                case LineType.Expense:
                    payTypeVal = payCat.IsSet 
                        ? GetProperty(payCatExpPayTypeSeq).Value 
                        : GetProperty(apExpPayTypeSeq).Value;
                    break;

                case LineType.Equipment:
                    payTypeVal = payCat.IsSet
                        ? GetProperty(payCatExpPayTypeSeq).Value
                        : GetProperty(apExpPayTypeSeq).Value;
                    break;

                case LineType.WorkOrder:
                    payTypeVal = payCat.IsSet
                        ? GetProperty(payCatExpPayTypeSeq).Value
                        : GetProperty(apExpPayTypeSeq).Value;
                    break;

                case LineType.PO:
                    // PO items of type Job use the job pair and SMWorkOrder items use the SM pair.
                    // Every other PO item type, including an unparsed one, uses the expense pair.
                    switch (plt)
                    {
                        case POLineType.Job:
                            payTypeVal = payCat.IsSet
                                ? GetProperty(payCatJobPayTypeSeq).Value
                                : GetProperty(apJobPayTypeSeq).Value;
                            break;

                        case POLineType.SMWorkOrder:
                            payTypeVal = payCat.IsSet
                                ? GetProperty(payCatSMPayTypeSeq).Value
                                : GetProperty(apSMPayTypeSeq).Value;
                            break;

                        default:
                            payTypeVal = payCat.IsSet 
                                ? GetProperty(payCatExpPayTypeSeq).Value
                                : GetProperty(apExpPayTypeSeq).Value;
                            break;
                    }
                    break;

                case LineType.SL:
                    payTypeVal = payCat.IsSet
                        ? GetProperty(payCatSubPayTypeSeq).Value
                        : GetProperty(apSubPayTypeSeq).Value;
                    break;

                case LineType.SM:
                    payTypeVal = payCat.IsSet 
                        ? GetProperty(payCatSMPayTypeSeq).Value
                        : GetProperty(apSMPayTypeSeq).Value;
                    break;

                default:
                    payTypeVal = payCat.IsSet
                        ? GetProperty(payCatExpPayTypeSeq).Value
                        : GetProperty(apExpPayTypeSeq).Value;
                    break;
            }

            // The chosen value is written even when the source property is empty, so the pay type
            // may be set to null here.
            this.SetFormPropertyAndActivate(payTypeSeq, payTypeVal, transaction);
        }

        /// <summary>
        /// Defaults the tax type from the HQ company country, then proposes a tax code from
        /// line-type-specific sources. The code is written only when it exists in HQTX for the
        /// line's TaxGroup.
        /// </summary>
        public void SetTaxCodeByType(
            int lineTypeSeq,
            int poLineTypeSeq,
            int taxCodeSeq,
            int taxTypeSeq,
            int taxableYnSeq,
            int jobLineTaxCodeSeq,
            int invLineTaxCodeSeq,
            int smWorkOrderTaxCodeSeq,
            int slTaxCodeSeq,
            int hqcoCountrySeq,
            string vendorTaxCode,
            IDbTransaction transaction
        )
        {
            Enum.TryParse(GetProperty(lineTypeSeq).Value.ToString(), out LineType lt);
            Enum.TryParse(GetProperty(poLineTypeSeq).Value?.ToString(), out POLineType plt);

            // Only an unset tax type is defaulted: exactly "US" gives 1, and any other country,
            // including null, gives 3.
            if (!GetProperty(taxTypeSeq).IsSet)
            {
                var hqCountry = GetProperty(hqcoCountrySeq).GetValue<string>();

                if (hqCountry == "US") {
                    this.SetFormPropertyAndActivate(taxTypeSeq, 1, transaction);
                }
                else {
                    this.SetFormPropertyAndActivate(taxTypeSeq, 3, transaction);
                }
            }

            // Tax type
            // 1 = Sales 2 = Use 3 = VAT
            var taxType = GetProperty(taxTypeSeq).GetValue<int>();

            // An existing tax code is kept; the lookup runs only for an empty one, and taxCode
            // stays null when no source applies.
            if (!GetProperty(taxCodeSeq).IsSet)
            {
                object taxCode = null;
                switch (lt)
                {
                    case LineType.Job:
                        var taxCodeControl = GetProperty(jobLineTaxCodeSeq);
                        if (taxCodeControl.IsSet) {
                            taxCode = taxCodeControl.Value;
                        }
                        break;

                    case LineType.Inventory:
                        var invLineTaxCode = GetProperty(invLineTaxCodeSeq);
                        if (invLineTaxCode.IsSet) {
                            taxCode = invLineTaxCode.Value;
                        }
                        break;

                    case LineType.Expense:
                        // A blank or whitespace vendorTaxCode leaves taxCode null, so an empty
                        // vendor code is never written.
                        if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                            taxCode = vendorTaxCode;
                        }
                        break;

                    case LineType.Equipment:
                        if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                            taxCode = vendorTaxCode;
                        }
                        break;

                    case LineType.WorkOrder:
                        if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                            taxCode = vendorTaxCode;
                        }
                        break;

                    case LineType.PO:
                        // PO item types missing from this switch leave taxCode null, so no tax
                        // code is set for them.
                        switch (plt) {
                            case POLineType.Job:
                                var poJobTaxCodeControl = GetProperty(jobLineTaxCodeSeq);
                                if (poJobTaxCodeControl.IsSet) {
                                    taxCode = poJobTaxCodeControl.Value;
                                }
                                break;

                            case POLineType.Inventory:
                                var poInvTaxCodeControl = GetProperty(invLineTaxCodeSeq);
                                if (poInvTaxCodeControl.IsSet) {
                                    taxCode = poInvTaxCodeControl.Value;
                                }
                                break;

                            case POLineType.Expense:
                                if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                                    taxCode = vendorTaxCode;
                                }
                                break;

                            case POLineType.Equipment:
                                if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                                    taxCode = vendorTaxCode;
                                }
                                break;

                            case POLineType.EMWorkOrder:
                                if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                                    taxCode = vendorTaxCode;
                                }
                                break;

                            case POLineType.SMWorkOrder:
                                // For SM work orders the source depends on the tax type set above:
                                // use tax (2) reads the SM work order code, sales tax (1) takes
                                // the vendor code, and VAT (3) proposes nothing.
                                if (taxType == 2) { // Use
                                    var smWorkOrderTaxCodeControl = GetProperty(smWorkOrderTaxCodeSeq);
                                    if (smWorkOrderTaxCodeControl.IsSet) {
                                        taxCode = smWorkOrderTaxCodeControl.Value;
                                    }
                                }
                                else if (taxType == 1) { //Sales
                                    if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                                        taxCode = vendorTaxCode;
                                    }
                                }
                                break;
                        }
                        break;

                    case LineType.SL:
                        var slTaxCodeControl = GetProperty(slTaxCodeSeq);
                        if (slTaxCodeControl.IsSet) {
                            taxCode = slTaxCodeControl.Value;
                        }
                        break;

                    case LineType.SM:
                        if (taxType == 2) { // Use
                            var smWorkOrderTaxCodeControl = GetProperty(smWorkOrderTaxCodeSeq);
                            if (smWorkOrderTaxCodeControl.IsSet) {
                                taxCode = smWorkOrderTaxCodeControl.Value;
                            }
                        }
                        else if (taxType == 1) { //Sales
                            if (!string.IsNullOrWhiteSpace(vendorTaxCode)) {
                                taxCode = vendorTaxCode;
                            }
                        }
                        break;
                }

                // The candidate must be non-null and must match a HQTX row for the current
                // TaxGroup; an unknown code is dropped without error, so the tax code stays empty.
                if (taxCode != null && IsValidTaxCode(GetProperty("TaxGroup").Value, taxCode.ToString(), transaction)) { 
                    this.SetFormPropertyAndActivate(taxCodeSeq, taxCode, transaction);
                }
            }

            //gotta activate this mf
            if (GetProperty(taxCodeSeq).IsSet) {
                // Runs whenever a tax code is present, whether entered earlier or set just above,
                // so TaxCode and TaxType are activated together.
                ActivateFormProperties(new[] { "TaxCode", "TaxType" });
            }
        }

        /// <summary>
        /// Checks a tax group/code pair against HQTX inside the caller's transaction.
        /// </summary>
        private bool IsValidTaxCode(object taxGroup, string taxCode, IDbTransaction transaction) {
            const string query = "SELECT 1 FROM HQTX WITH(NOLOCK) WHERE TaxGroup = @taxGroup and TaxCode = @taxCode";

            // The query yields 1 for each HQTX row matching both the group and the code, and that
            // row set is passed to IsAny to give the result.
            return transaction.Connection.Query<int?>(query, new { taxGroup, taxCode }, transaction).IsAny();
        }

        /// <summary>
        /// Works out TaxBasis and TaxAmt from GrossAmt, optionally less retainage and discount,
        /// times the tax rate. Basis, discount, retainage and amount are each written only if still
        /// unset.
        /// </summary>
        public void CalculateTax(int taxCodeSeq, int taxRateSeq, int discPercentSeq, int apUseTaxDiscSeq, int apuseTaxRetSeq, IDbTransaction transaction) {
            var taxType = GetProperty("TaxType");
            var taxCode = GetProperty(taxCodeSeq);
            // A blank tax type or tax code zeroes TaxBasis and TaxAmt, but the method does not
            // return and carries on with the steps below.
            if (string.IsNullOrWhiteSpace(taxType.Value?.ToString()) || string.IsNullOrWhiteSpace(taxCode.Value?.ToString())) {
                this.SetFormPropertyAndActivate("TaxBasis", 0m, transaction);
                this.SetFormPropertyAndActivate("TaxAmt", 0m, transaction);
            }

            ValidateProperty(taxCodeSeq);

            // An unparsable or missing GrossAmt leaves grossAmt at 0, which gives a 0 basis before
            // deductions.
            decimal.TryParse(GetProperty("GrossAmt")?.Value?.ToString(), out var grossAmt);

            var taxBasis = grossAmt;

            // Retainage is defaulted to 0 before it is read, so the subtraction below always has a
            // number to use.
            if (GetProperty("Retainage")?.IsSet == false) {
                this.SetFormPropertyAndActivate("Retainage", 0m, transaction);
            }
            
            // Retainage is subtracted only when the AP use-tax-on-retainage flag reads exactly
            // "Y".
            if (GetProperty(apuseTaxRetSeq)?.Value.ToString() == "Y") {
                decimal.TryParse(GetProperty("Retainage")?.Value?.ToString(), out var retAmt);
                taxBasis -= retAmt;
            }

            if (GetProperty("Discount")?.IsSet == false) {
                decimal.TryParse(GetProperty(discPercentSeq)?.Value?.ToString(), out var discPercent);
                // The discount is gross times the discount percent value as stored, for example
                // 1000 × 0.02 = 20; it is set before the next block reads it back.
                this.SetFormPropertyAndActivate("Discount", grossAmt * discPercent, transaction);
            }
            
            // With both flags "Y", gross 1000, retainage 100 and discount 20, the basis becomes
            // 1000 − 100 − 20 = 880.
            if (GetProperty(apUseTaxDiscSeq)?.Value.ToString() == "Y") {
                decimal.TryParse(GetProperty("Discount")?.Value?.ToString(), out var discAmt);
                taxBasis -= discAmt;
            }

            var basis = GetProperty("TaxBasis");
            // A TaxBasis that is already set is kept, so a basis entered by hand is not replaced
            // by the computed one.
            if (!basis.IsSet) {
                this.SetFormPropertyAndActivate("TaxBasis", taxBasis, transaction);
            }

            // taxBasis is replaced by whatever the TaxBasis property holds; if that does not
            // parse, TryParse sets taxBasis to 0, and the tax then comes out as 0.
            decimal.TryParse(basis.Value?.ToString(), out taxBasis);

            decimal.TryParse(GetProperty(taxRateSeq)?.Value?.ToString(), out var taxRate);

            // Rounded to cents with halves away from zero: a basis of 880 at rate 0.0825 gives
            // 72.60, and 0.125 would round to 0.13.
            var calcTaxAmt = Math.Round(taxBasis * taxRate, 2, MidpointRounding.AwayFromZero);

            if (!GetProperty("TaxAmt").IsSet) {
                this.SetFormPropertyAndActivate("TaxAmt", calcTaxAmt, transaction);
            }
        }

        /// <summary>
        /// Validates the PO item first so its property is checked before bspAPPOItemGet fills the
        /// active record through the given parameter mapping.
        /// </summary>
        public void PullPoItemInfo(string paramMapping, int poItemSeq, IDbTransaction transaction) {
            ValidateProperty(poItemSeq);
            var validator = new FormValidationProcedure("bspAPPOItemGet", paramMapping, transaction);
            validator.ExecuteValidation(ActiveRecord);
        }

        /// <summary>
        /// Runs bspAPSLItemGet against the active record using the caller's parameter mapping, with
        /// no validation step before it.
        /// </summary>
        public void PullSlItemInfo(string paramMapping, IDbTransaction transaction) {
            var validator = new FormValidationProcedure("bspAPSLItemGet", paramMapping, transaction);
            validator.ExecuteValidation(ActiveRecord);
        }

        /// <summary>
        /// Asks vspAPGLAcctDefaultGet for a default GL account, passing the line's coding fields.
        /// On a zero return code it writes the GL company and account, and for SM lines also the
        /// default GL company.
        /// </summary>
        public void GetDefaultGlAccount(
            int lineTypeSeq,
            int poItemTypeSeq,
            int vendorSeq,
            int vendorGroupSeq,
            int emCoSeq,
            int emGroupSeq,
            int equipSeq,
            int costCodeSeq,
            int emcTypeSeq,
            int inCoSeq,
            int locSeq,
            int jcCoSeq,
            int jobSeq,
            int phaseGroupSeq,
            int phaseSeq,
            int jccTypeSeq,
            int matlGroupSeq,
            int materialSeq,
            int apGlcoDefaultSeq,
            int glCoSeq,
            int glAcctSeq,
            int smCoSeq,
            int smWorkOrderSeq,
            int scopeSeq,
            int smCostTypeSeq,
            IDbTransaction transaction
        ) {

            // A GL account that is already filled in is kept; only a null or whitespace account
            // triggers the lookup.
            if (!string.IsNullOrWhiteSpace(GetProperty(glAcctSeq).Value?.ToString())) {
                return;
            }

            LineType _lineType;
            Enum.TryParse(GetProperty(lineTypeSeq).Value.ToString(), out _lineType);
            POLineType _poItemType;
            Enum.TryParse(GetProperty(poItemTypeSeq).Value?.ToString(), out _poItemType);

            // The command uses the caller's connection and transaction, both cast to their
            // SqlClient types, so it runs inside the same transaction as the form's other writes.
            var cmd = new SqlCommand("vspAPGLAcctDefaultGet", (SqlConnection)transaction.Connection, (SqlTransaction)transaction);
            cmd.CommandType = CommandType.StoredProcedure;

            // rCode
            cmd.Parameters.Add("@rcode", SqlDbType.Int);
            // The procedure's return code is captured here and checked after execution to decide
            // whether any output is used.
            cmd.Parameters["@rcode"].Direction = ParameterDirection.ReturnValue;

            // lineType
            cmd.Parameters.Add("@linetype", SqlDbType.SmallInt);
            cmd.Parameters["@linetype"].Value = _lineType;

            // co
            cmd.Parameters.Add("@co", SqlDbType.SmallInt);
            // @co starts from the property at sequence -1 and is replaced below for Job, SL,
            // Inventory, Equipment, WorkOrder and PO-Job lines.
            cmd.Parameters["@co"].Value = GetProperty(-1).Value;

            // job
            cmd.Parameters.Add("@job", SqlDbType.VarChar, 10);
            cmd.Parameters["@job"].Value = GetProperty(jobSeq)?.Value;

            // phaseGrp
            cmd.Parameters.Add("@phasegrp", SqlDbType.SmallInt);
            cmd.Parameters["@phasegrp"].Value = GetProperty(phaseGroupSeq)?.Value;

            // phase
            cmd.Parameters.Add("@phase", SqlDbType.VarChar, 20);
            cmd.Parameters["@phase"].Value = GetProperty(phaseSeq)?.Value;

            // jcCostType
            cmd.Parameters.Add("@jccosttype", SqlDbType.SmallInt);
            cmd.Parameters["@jccosttype"].Value = GetProperty(jccTypeSeq)?.Value;

            // loc
            cmd.Parameters.Add("@location", SqlDbType.VarChar, 10);
            cmd.Parameters["@location"].Value = GetProperty(locSeq)?.Value;

            // material
            cmd.Parameters.Add("@material", SqlDbType.VarChar, 20);
            cmd.Parameters["@material"].Value = GetProperty(materialSeq)?.Value; 

            // matlGroup
            cmd.Parameters.Add("@matlgroup", SqlDbType.SmallInt);
            cmd.Parameters["@matlgroup"].Value = GetProperty(matlGroupSeq)?.Value;

            // vendorGrp
            cmd.Parameters.Add("@vendorgrp", SqlDbType.SmallInt);
            cmd.Parameters["@vendorgrp"].Value = GetProperty(vendorGroupSeq)?.Value;

            // vendor
            cmd.Parameters.Add("@vendor", SqlDbType.Int);
            cmd.Parameters["@vendor"].Value = GetProperty(vendorSeq)?.Value;

            // equipGroup
            cmd.Parameters.Add("@emgroup", SqlDbType.TinyInt);
            cmd.Parameters["@emgroup"].Value = GetProperty(emGroupSeq)?.Value; ;

            // equip
            cmd.Parameters.Add("@equip", SqlDbType.VarChar, 10);
            cmd.Parameters["@equip"].Value = GetProperty(equipSeq)?.Value;

            // emCostType
            cmd.Parameters.Add("@emcosttype", SqlDbType.SmallInt);
            cmd.Parameters["@emcosttype"].Value = GetProperty(emcTypeSeq)?.Value;

            // costCode
            cmd.Parameters.Add("@costcode", SqlDbType.VarChar, 10);
            cmd.Parameters["@costcode"].Value = GetProperty(costCodeSeq)?.Value;

            // sm
            cmd.Parameters.Add("@smco", SqlDbType.Int);
            cmd.Parameters["@smco"].Value = GetProperty(smCoSeq)?.Value;

            //workOrder
            cmd.Parameters.Add("@smworkorder", SqlDbType.Int);
            cmd.Parameters["@smworkorder"].Value = GetProperty(smWorkOrderSeq)?.Value;

            //scope
            cmd.Parameters.Add("@smscope", SqlDbType.Int);
            cmd.Parameters["@smscope"].Value = GetProperty(scopeSeq)?.Value;

            // smCostType
            cmd.Parameters.Add("@smcosttype", SqlDbType.VarChar, 10);
            cmd.Parameters["@smcosttype"].Value = GetProperty(smCostTypeSeq)?.Value;

            // smGLco
            cmd.Parameters.Add("@smglco", SqlDbType.Int);

            // glAcct
            cmd.Parameters.Add("@glacct", SqlDbType.VarChar, 20);

            // revGroup
            cmd.Parameters.Add("@reviewergroup", SqlDbType.VarChar, 10);

            // Output
            cmd.Parameters["@smglco"].Direction = ParameterDirection.Output;
            cmd.Parameters["@reviewergroup"].Direction = ParameterDirection.Output;
            cmd.Parameters["@glacct"].Direction = ParameterDirection.Output;

            // msg
            cmd.Parameters.Add("@msg", SqlDbType.VarChar, 255);
            cmd.Parameters["@msg"].Direction = ParameterDirection.Output;

            // Populate proper lineType and CO for sql side things
            switch (_lineType) {
                case LineType.Job:
                case LineType.SL:
                    cmd.Parameters["@linetype"].Value = LineType.Job;
                    cmd.Parameters["@co"].Value = GetProperty(jcCoSeq)?.Value;
                    break;

                case LineType.Inventory:
                    cmd.Parameters["@co"].Value = GetProperty(inCoSeq)?.Value;
                    break;

                case LineType.Equipment:
                case LineType.WorkOrder:
                    cmd.Parameters["@linetype"].Value = LineType.Equipment;
                    cmd.Parameters["@co"].Value = GetProperty(emCoSeq)?.Value;
                    break;

                case LineType.PO:
                    if (_poItemType == POLineType.Job) {
                        cmd.Parameters["@linetype"].Value = LineType.Job;
                        cmd.Parameters["@co"].Value = GetProperty(jcCoSeq)?.Value;
                    }

                    break;
            }

            cmd.ExecuteNonQuery();

            // A return code other than 0, or one that is not an int, leaves the GL company and
            // account unchanged.
            if (cmd.Parameters["@rcode"].Value as int? == 0) {
                var glAccount = cmd.Parameters["@glacct"].Value as string;
                // The GL company defaults to the line's current value, so it is written back
                // unchanged unless an SM case below replaces it.
                object glCompany = GetProperty(glCoSeq)?.Value;
                 
                if (_lineType != LineType.PO) {
                    // SM lines, and PO lines whose item is an SM work order, take the company from
                    // @smglco and also store it as the default GL company.
                    if (_lineType == LineType.SM) {
                        //Set SMGLCo field with value.
                        glCompany = cmd.Parameters["@smglco"].Value as int?;
                        this.SetFormPropertyAndActivate(apGlcoDefaultSeq, glCompany, transaction);
                    }
                }
                else if (_poItemType == POLineType.SMWorkOrder) {
                    //Set APGLCoDefault field with value.
                    glCompany = cmd.Parameters["@smglco"].Value as int?;
                    this.SetFormPropertyAndActivate(apGlcoDefaultSeq, glCompany, transaction);
                }

                //set the company
                this.SetFormPropertyAndActivate(glCoSeq, glCompany, transaction);
                this.SetFormPropertyAndActivate(glAcctSeq, glAccount, transaction);

                var smsg = cmd.Parameters["@msg"].Value as string;
            }
        }
    }
}
