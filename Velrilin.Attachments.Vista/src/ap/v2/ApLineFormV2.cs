/*
 * Fills in default values on an accounts-payable line form: pay type, tax type and tax code, tax
 * basis and tax amount, GL company and GL account, and PO or SL item details. Each public method
 * takes integer sequence numbers that identify form properties, reads them through GetProperty and
 * writes results through SetFormPropertyAndActivate. Most writes happen only when the target
 * property is not yet set, so values already on the line are kept. The line type, and for PO lines
 * the PO item type, decides which property or database lookup supplies each default. All database
 * work runs on the caller's IDbTransaction, through a Dapper query, ValidationProcedure, a
 * StoredProcedures helper and a direct SqlCommand.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    using System.Collections.Generic;
    using System.Data;
    using Dapper;
    using PriviNia.Core.Extensions;
    using Velrilin.Attachments.Vista.FormToolingV2;
    using Velrilin.Attachments.Vista.FormToolingV2.Validation;
    using ValidationResult = Velrilin.Attachments.Vista.FormToolingV2.ValidationResult;

    /// <summary>
    /// Holds no fields of its own; every method reads and writes the inherited form properties, so
    /// the effect of a call depends on what earlier calls or user edits have already set.
    /// </summary>
    public class ApLineFormV2 : Form
    {
        /// <summary>
        /// Defaults the pay type. If pay categories are in use and none is chosen, it first copies
        /// and validates the default pay category. It then picks either the pay category's pay type
        /// or the AP company's pay type, according to whether a pay category is set and which line
        /// type this is.
        /// </summary>
        public void SetPayTypes(int lineTypeSeq,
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
            // An existing pay type is never overwritten, so this method can be called repeatedly
            // without undoing a user's choice.
            if (this.GetProperty(payTypeSeq).IsSet)
            {
                return;
            }

            var usingPayCat = this.GetProperty(apUsingPayCatSeq);

            var payCat = this.GetProperty(payCatSeq);

            // The flag must equal "Y" exactly; any other value, or an unset flag, skips the
            // default pay category.
            if (usingPayCat.IsSet && usingPayCat.GetValue<string>() == "Y" && !payCat.IsSet)
            {
                var dfltPayCat = this.GetProperty(apDfltPayCatSeq);

                // A blank or whitespace default pay category is treated as no default, and payCat
                // stays unset.
                if (!string.IsNullOrWhiteSpace(dfltPayCat.Value?.ToString()))
                {
                    this.SetFormPropertyAndActivate(payCatSeq, dfltPayCat.Value, transaction);
                    this.ValidateProperty(payCatSeq);
                    // Re-read so that the IsSet checks in the switch below see the pay category
                    // just applied, not the property as it was before.
                    payCat = this.GetProperty(payCatSeq);
                }
            }

            // When the value does not parse as a LineType name or number, TryParse leaves lineType
            // at the enum's zero value, and the switch treats that like any other value of that
            // number.
            System.Enum.TryParse(this.GetProperty(lineTypeSeq).Value.ToString(), out LineType lineType);

            // A null PO line type gives a null string, which fails to parse and leaves poLineType
            // at its zero value.
            System.Enum.TryParse(this.GetProperty(poLineTypeSeq).Value?.ToString(), out POLineType poLineType);

            object payType;

            // Job lines use the job pay type, SL lines the subcontract pay type and SM lines the
            // SM pay type. Inventory, Expense, Equipment, WorkOrder and unlisted types use the
            // expense pay type. For example, an SL line with a pay category set takes the value of
            // payCatSubPayTypeSeq.
            switch (lineType)
            {
                case LineType.Job:
                    payType = payCat.IsSet ? this.GetProperty(payCatJobPayTypeSeq).Value : this.GetProperty(apJobPayTypeSeq).Value;
                    break;
                case LineType.Inventory:
                    payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                    break;
                case LineType.Expense:
                    payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                    break;
                case LineType.Equipment:
                    payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                    break;
                case LineType.WorkOrder:
                    payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                    break;
                case LineType.PO:
                    // PO lines follow their PO item type: Job takes the job pay type, SMWorkOrder
                    // the SM pay type, and every other item type the expense pay type.
                    switch (poLineType)
                    {
                        case POLineType.Job:
                            payType = payCat.IsSet ? this.GetProperty(payCatJobPayTypeSeq).Value : this.GetProperty(apJobPayTypeSeq).Value;
                            break;
                        case POLineType.SMWorkOrder:
                            payType = payCat.IsSet ? this.GetProperty(payCatSMPayTypeSeq).Value : this.GetProperty(apSMPayTypeSeq).Value;
                            break;
                        default:
                            payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                            break;
                    }

                    break;
                case LineType.SL:
                    payType = payCat.IsSet ? this.GetProperty(payCatSubPayTypeSeq).Value : this.GetProperty(apSubPayTypeSeq).Value;
                    break;
                case LineType.SM:
                    payType = payCat.IsSet ? this.GetProperty(payCatSMPayTypeSeq).Value : this.GetProperty(apSMPayTypeSeq).Value;
                    break;
                default:
                    payType = payCat.IsSet ? this.GetProperty(payCatExpPayTypeSeq).Value : this.GetProperty(apExpPayTypeSeq).Value;
                    break;
            }

            // The chosen source value is written even when that source property holds nothing.
            this.SetFormPropertyAndActivate(payTypeSeq, payType, transaction);
        }

        /// <summary>
        /// Defaults the tax type from the company country, then fills an empty tax code from a
        /// source that depends on line type and tax type. It rejects a code that has no HQTX row
        /// for the line's tax group. Success returns (true, null), so callers must check IsValid
        /// before enumerating ValidationResults.
        /// </summary>
        public (bool IsValid, IEnumerable<ValidationResult> ValidationResults) SetTaxCodeByType(int lineTypeSeq,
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
            IDbTransaction transaction)
        {
            System.Enum.TryParse(this.GetProperty(lineTypeSeq).Value.ToString(), out LineType lineType);

            System.Enum.TryParse(this.GetProperty(poLineTypeSeq).Value?.ToString(), out POLineType poLineType);

            // The country code is compared case-sensitively; "US" gives tax type 1, and every
            // other value, including an unset one, gives 3.
            if (this.GetProperty(hqcoCountrySeq).GetValue<string>() == "US")
            {
                this.ApplyDefaultValueIfNotSet(taxTypeSeq, 1, transaction);
            }
            else
            {
                this.ApplyDefaultValueIfNotSet(taxTypeSeq, 3, transaction);
            }

            // A blank or non-numeric tax type makes taxTypeValue null, which skips the whole tax
            // code lookup below.
            var hasTaxType = int.TryParse(this.GetProperty(taxTypeSeq).Value?.ToString(), out var taxType);

            int? taxTypeValue = hasTaxType ? taxType : (int?)null;

            if (!this.GetProperty(taxCodeSeq).IsSet && taxTypeValue.HasValue)
            {
                object value = null;

                // Job and Inventory lines copy their line-level tax code, Expense, Equipment and
                // WorkOrder lines use a non-blank vendorTaxCode, and SL lines copy the SL tax
                // code. Any line type not listed leaves value null, so no code is set.
                switch (lineType)
                {
                    case LineType.Job:
                        {
                            var lineTaxCodeProp = this.GetProperty(jobLineTaxCodeSeq);

                            if (lineTaxCodeProp.IsSet)
                            {
                                value = lineTaxCodeProp.Value;
                            }


                            break;
                        }
                    case LineType.Inventory:
                        {
                            var lineTaxCodeProp = this.GetProperty(invLineTaxCodeSeq);

                            if (lineTaxCodeProp.IsSet)
                            {
                                value = lineTaxCodeProp.Value;
                            }


                            break;
                        }
                    case LineType.Expense:
                    case LineType.Equipment:
                    case LineType.WorkOrder:
                        {
                            if (!string.IsNullOrWhiteSpace(vendorTaxCode))
                            {
                                value = vendorTaxCode;
                            }

                            break;
                        }
                    case LineType.PO:
                        // PO lines map the same way by PO item type. Item types not listed here
                        // leave value null.
                        switch (poLineType)
                        {
                            case POLineType.Job:
                                {
                                    var lineTaxCodeProp = this.GetProperty(jobLineTaxCodeSeq);

                                    if (lineTaxCodeProp.IsSet)
                                    {
                                        value = lineTaxCodeProp.Value;
                                    }

                                    break;
                                }
                            case POLineType.Inventory:
                                {
                                    var lineTaxCodeProp = this.GetProperty(invLineTaxCodeSeq);

                                    if (lineTaxCodeProp.IsSet)
                                    {
                                        value = lineTaxCodeProp.Value;
                                    }

                                    break;
                                }
                            case POLineType.Expense:
                            case POLineType.Equipment:
                            case POLineType.EMWorkOrder:
                                {
                                    if (!string.IsNullOrWhiteSpace(vendorTaxCode))
                                    {
                                        value = vendorTaxCode;
                                    }

                                    break;
                                }
                            case POLineType.SMWorkOrder:
                                // For SM work orders the source depends on tax type: 2 takes the
                                // SM work order tax code and 1 takes the vendor code. Any other
                                // type, such as the non-US default 3, leaves the code empty.
                                if (taxTypeValue == 2)
                                {
                                    var lineTaxCodeProp = this.GetProperty(smWorkOrderTaxCodeSeq);

                                    if (lineTaxCodeProp.IsSet)
                                    {
                                        value = lineTaxCodeProp.Value;
                                    }
                                }
                                else if (taxTypeValue == 1 && !string.IsNullOrWhiteSpace(vendorTaxCode))
                                {
                                    value = vendorTaxCode;
                                }

                                break;
                        }

                        break;

                    case LineType.SL:
                        {
                            var lineTaxCodeProp = this.GetProperty(slTaxCodeSeq);

                            if (lineTaxCodeProp.IsSet)
                            {
                                value = lineTaxCodeProp.Value;
                            }

                            break;
                        }
                    case LineType.SM:
                        {
                            if (taxTypeValue == 2)
                            {
                                var lineTaxCodeProp = this.GetProperty(smWorkOrderTaxCodeSeq);

                                if (lineTaxCodeProp.IsSet)
                                {
                                    value = lineTaxCodeProp.Value;
                                }
                            }
                            else if (taxTypeValue == 1 && !string.IsNullOrWhiteSpace(vendorTaxCode))
                            {
                                value = vendorTaxCode;
                            }

                            break;
                        }
                }

                // A null value means no source had a code, so nothing is validated and the method
                // goes straight to the activation step.
                if (value != null)
                {
                    // For tax type 2 the tax group is reloaded from the company lookup, keyed by
                    // the GLCo and LineType properties, before validation, so the check below runs
                    // against that group.
                    if (taxTypeValue == 2)
                    {
                        var apCompanyInfo = StoredProcedures.VspAPCompanyValWithInfo(this.GetProperty("GLCo").GetValue<int>(), this.GetProperty("LineType").GetValue<int>(), transaction);

                        this.SetProperty("TaxGroup", apCompanyInfo.TaxGroup, transaction);
                    }

                    // An invalid code returns at once with one error for "TaxCode", leaving the
                    // tax code unset and skipping the activate or deactivate step below.
                    if (this.IsValidTaxCode(this.GetProperty("TaxGroup").Value, value.ToString(), transaction))
                    {
                        this.SetFormPropertyAndActivate(taxCodeSeq, value, transaction);
                    }
                    else
                    {
                        return (false, new List<ValidationResult>
                        {
                            new ValidationResult
                            {
                                ValidatedPropertyName = "TaxCode",
                                ErrorMessage = string.Format("Invalid TaxCode: {0}", value)
                            }
                        });
                    }
                }
            }

            // TaxCode and TaxType are shown or hidden together, depending only on whether a tax
            // code exists after the defaulting above.
            if (this.GetProperty(taxCodeSeq).IsSet)
            {
                this.ActivateFormProperties(new[] { "TaxCode", "TaxType" });
            }
            else
            {
                this.DeactivateFormProperties(new[] { "TaxCode", "TaxType" });
            }

            return (true, null);
        }

        /// <summary>
        /// Returns true when at least one HQTX row matches both the tax group and the code. Both
        /// values are passed as Dapper parameters rather than built into the SQL text.
        /// </summary>
        private bool IsValidTaxCode(object taxGroup, string taxCode, IDbTransaction transaction)
        {
            return transaction.Connection.Query<int?>("SELECT 1 FROM HQTX WITH(NOLOCK) WHERE TaxGroup = @taxGroup and TaxCode = @taxCode", new { taxGroup, taxCode }, transaction).IsAny();
        }

        /// <summary>
        /// Works out the tax basis from the gross amount, less retainage and less discount when the
        /// matching AP flags are "Y". It stores the basis only if TaxBasis is unset, then stores
        /// basis times rate, rounded to cents, as TaxAmt only if that is unset.
        /// </summary>
        public void CalculateTax(
            int taxCodeSeq,
            int taxRateSeq,
            int discPercentSeq,
            int apUseTaxDiscSeq,
            int apuseTaxRetSeq,
            IDbTransaction transaction)
        {
            var taxType = this.GetProperty("TaxType");

            var taxCode = this.GetProperty(taxCodeSeq);

            // A blank tax type or tax code zeroes the basis and amount, but the method does not
            // return here, so the steps below still run.
            if (string.IsNullOrWhiteSpace(taxType.Value?.ToString()) || string.IsNullOrWhiteSpace(taxCode.Value?.ToString()))
            {
                this.SetFormPropertyAndActivate("TaxBasis", 0M, transaction);
                this.SetFormPropertyAndActivate("TaxAmt", 0M, transaction);
            }

            this.ValidateProperty(taxCodeSeq);

            // A missing or unparseable gross amount counts as 0.
            decimal.TryParse(this.GetProperty("GrossAmt")?.Value?.ToString(), out var grossAmt);

            var taxBasis = grossAmt;

            // An unset retainage is stored as 0, so later reads of Retainage find a value.
            if (this.GetProperty("Retainage")?.IsSet == false)
            {
                this.SetFormPropertyAndActivate("Retainage", 0M, transaction);
            }

            if (this.GetProperty(apuseTaxRetSeq)?.Value.ToString() == "Y")
            {
                decimal.TryParse(this.GetProperty("Retainage")?.Value?.ToString(), out var retainage);
                taxBasis -= retainage;
            }

            // An unset discount is derived from the discount percent, taken as a fraction. For
            // example, a gross of 1000 and a percent of 0.02 store a discount of 20.
            if (this.GetProperty("Discount")?.IsSet == false)
            {
                decimal.TryParse(this.GetProperty(discPercentSeq)?.Value?.ToString(), out var discPercent);
                this.SetFormPropertyAndActivate("Discount", grossAmt * discPercent, transaction);
            }

            // The discount is subtracted only when the AP flag reads "Y". With a gross of 1000,
            // retainage of 100 and a discount of 20, and both flags "Y", the basis is 880.
            if (this.GetProperty(apUseTaxDiscSeq)?.Value.ToString() == "Y")
            {
                decimal.TryParse(this.GetProperty("Discount")?.Value?.ToString(), out var discount);
                taxBasis -= discount;
            }

            // This property object is read again below. The basis computed above is written only
            // when no basis is stored, and an existing stored basis wins.
            var storedTaxBasis = this.GetProperty("TaxBasis");

            if (!storedTaxBasis.IsSet)
            {
                this.SetFormPropertyAndActivate("TaxBasis", taxBasis, transaction);
            }

            // The basis used for the tax amount comes from the stored property. If its value does
            // not parse, TryParse sets taxBasis to 0.
            decimal.TryParse(storedTaxBasis.Value?.ToString(), out taxBasis);

            decimal.TryParse(this.GetProperty(taxRateSeq)?.Value?.ToString(), out var taxRate);

            // Rounds to two places with midpoints away from zero. For example, 1234.50 × 0.0825 =
            // 101.84625 gives 101.85, and 202.50 × 0.05 = 10.125 gives 10.13 rather than the
            // banker's 10.12.
            var taxAmt = System.Math.Round(taxBasis * taxRate, 2, System.MidpointRounding.AwayFromZero);

            if (!this.GetProperty("TaxAmt").IsSet)
            {
                this.SetFormPropertyAndActivate("TaxAmt", taxAmt, transaction);
            }
        }

        /// <summary>
        /// Validates the PO item property first, then runs bspAPPOItemGet with the given parameter
        /// mapping against the active record.
        /// </summary>
        public void PullPoItemInfo(
            string paramMapping,
            int poItemSeq,
            IDbTransaction transaction)
        {
            this.ValidateProperty(poItemSeq);

            var validationProcedure = new ValidationProcedure("bspAPPOItemGet", paramMapping, transaction);

            validationProcedure.ExecuteValidation(this.ActiveRecord);
        }

        /// <summary>
        /// Same as PullPoItemInfo but runs bspAPSLItemGet, with no property validation beforehand.
        /// </summary>
        public void PullSlItemInfo(
            string paramMapping,
            IDbTransaction transaction)
        {
            var validationProcedure = new ValidationProcedure("bspAPSLItemGet", paramMapping, transaction);

            validationProcedure.ExecuteValidation(this.ActiveRecord);
        }

        /// <summary>
        /// Calls vspAPGLAcctDefaultGet with values read from the line and writes back the GL
        /// company and account, but only when no GL account is entered yet. The stored procedure's
        /// return code of 0 gates any write.
        /// </summary>
        public void GetDefaultGlAccount(int lineTypeSeq, int poItemTypeSeq, int vendorSeq, int vendorGroupSeq, int emCoSeq, int emGroupSeq, int equipSeq, int costCodeSeq, int emcTypeSeq, int inCoSeq, int locSeq, int jcCoSeq, int jobSeq, int phaseGroupSeq, int phaseSeq, int jccTypeSeq, int matlGroupSeq, int materialSeq, int apGlcoDefaultSeq, int glCoSeq, int glAcctSeq, int smCoSeq, int smWorkOrderSeq, int scopeSeq, int smCostTypeSeq, IDbTransaction transaction)
        {
            if (!string.IsNullOrWhiteSpace(this.GetProperty(glAcctSeq).Value?.ToString()))
            {
                return;
            }

            System.Enum.TryParse(this.GetProperty(lineTypeSeq).Value.ToString(), out LineType lineType);
            System.Enum.TryParse(this.GetProperty(poItemTypeSeq).Value?.ToString(), out POLineType poLineType);

            // The transaction and its connection are cast to the SqlClient types, so any other
            // ADO.NET provider throws InvalidCastException here.
            var cmd = new System.Data.SqlClient.SqlCommand("vspAPGLAcctDefaultGet", (System.Data.SqlClient.SqlConnection)transaction.Connection, (System.Data.SqlClient.SqlTransaction)transaction)
            {
                CommandType = CommandType.StoredProcedure
            };

            // The return value is checked after execution to decide whether the outputs are used.
            cmd.Parameters.Add("@rcode", SqlDbType.Int);
            cmd.Parameters["@rcode"].Direction = ParameterDirection.ReturnValue;

            cmd.Parameters.Add("@linetype", SqlDbType.SmallInt);
            // The enum is assigned directly to a SmallInt parameter. The switch below may replace
            // it.
            cmd.Parameters["@linetype"].Value = lineType;

            cmd.Parameters.Add("@co", SqlDbType.SmallInt);
            // The company starts from property -1 and is replaced below for Job, SL, Inventory,
            // Equipment, WorkOrder and PO Job lines.
            cmd.Parameters["@co"].Value = this.GetProperty(-1).Value;

            cmd.Parameters.Add("@job", SqlDbType.VarChar, 10);
            cmd.Parameters["@job"].Value = this.GetProperty(jobSeq)?.Value;

            cmd.Parameters.Add("@phasegrp", SqlDbType.SmallInt);
            cmd.Parameters["@phasegrp"].Value = this.GetProperty(phaseGroupSeq)?.Value;

            cmd.Parameters.Add("@phase", SqlDbType.VarChar, 20);
            cmd.Parameters["@phase"].Value = this.GetProperty(phaseSeq)?.Value;

            cmd.Parameters.Add("@jccosttype", SqlDbType.SmallInt);
            cmd.Parameters["@jccosttype"].Value = this.GetProperty(jccTypeSeq)?.Value;

            cmd.Parameters.Add("@location", SqlDbType.VarChar, 10);
            cmd.Parameters["@location"].Value = this.GetProperty(locSeq)?.Value;

            cmd.Parameters.Add("@material", SqlDbType.VarChar, 20);
            cmd.Parameters["@material"].Value = this.GetProperty(materialSeq)?.Value;

            cmd.Parameters.Add("@matlgroup", SqlDbType.SmallInt);
            cmd.Parameters["@matlgroup"].Value = this.GetProperty(matlGroupSeq)?.Value;

            cmd.Parameters.Add("@vendorgrp", SqlDbType.SmallInt);
            cmd.Parameters["@vendorgrp"].Value = this.GetProperty(vendorGroupSeq)?.Value;

            cmd.Parameters.Add("@vendor", SqlDbType.Int);
            cmd.Parameters["@vendor"].Value = this.GetProperty(vendorSeq)?.Value;

            cmd.Parameters.Add("@emgroup", SqlDbType.TinyInt);
            cmd.Parameters["@emgroup"].Value = this.GetProperty(emGroupSeq)?.Value;

            cmd.Parameters.Add("@equip", SqlDbType.VarChar, 10);
            cmd.Parameters["@equip"].Value = this.GetProperty(equipSeq)?.Value;

            cmd.Parameters.Add("@emcosttype", SqlDbType.SmallInt);
            cmd.Parameters["@emcosttype"].Value = this.GetProperty(emcTypeSeq)?.Value;

            cmd.Parameters.Add("@costcode", SqlDbType.VarChar, 10);
            cmd.Parameters["@costcode"].Value = this.GetProperty(costCodeSeq)?.Value;

            cmd.Parameters.Add("@smco", SqlDbType.Int);
            cmd.Parameters["@smco"].Value = this.GetProperty(smCoSeq)?.Value;

            cmd.Parameters.Add("@smworkorder", SqlDbType.Int);
            cmd.Parameters["@smworkorder"].Value = this.GetProperty(smWorkOrderSeq)?.Value;

            cmd.Parameters.Add("@smscope", SqlDbType.Int);
            cmd.Parameters["@smscope"].Value = this.GetProperty(scopeSeq)?.Value;

            cmd.Parameters.Add("@smcosttype", SqlDbType.VarChar, 10);
            cmd.Parameters["@smcosttype"].Value = this.GetProperty(smCostTypeSeq)?.Value;

            // GL company, GL account, reviewer group and message come back as output parameters.
            cmd.Parameters.Add("@smglco", SqlDbType.Int);
            cmd.Parameters.Add("@glacct", SqlDbType.VarChar, 20);
            cmd.Parameters.Add("@reviewergroup", SqlDbType.VarChar, 10);

            cmd.Parameters["@smglco"].Direction = ParameterDirection.Output;
            cmd.Parameters["@reviewergroup"].Direction = ParameterDirection.Output;
            cmd.Parameters["@glacct"].Direction = ParameterDirection.Output;

            cmd.Parameters.Add("@msg", SqlDbType.VarChar, 255);
            cmd.Parameters["@msg"].Direction = ParameterDirection.Output;

            // Job and SL lines are sent as Job with the JC company, and Inventory keeps its type
            // with the IN company. Equipment and WorkOrder are sent as Equipment with the EM
            // company. A PO line with a Job item is sent as Job with the JC company; other PO
            // lines, SM lines and other types keep their own type and the company from property
            // -1.
            switch (lineType)
            {
                case LineType.Job:
                case LineType.SL:
                    cmd.Parameters["@linetype"].Value = LineType.Job;

                    cmd.Parameters["@co"].Value = this.GetProperty(jcCoSeq)?.Value;

                    break;
                case LineType.Inventory:
                    cmd.Parameters["@co"].Value = this.GetProperty(inCoSeq)?.Value;
                    break;
                case LineType.Equipment:
                case LineType.WorkOrder:
                    cmd.Parameters["@linetype"].Value = LineType.Equipment;

                    cmd.Parameters["@co"].Value = this.GetProperty(emCoSeq)?.Value;
                    break;
                case LineType.PO:
                    if (poLineType == POLineType.Job)
                    {
                        cmd.Parameters["@linetype"].Value = LineType.Job;

                        cmd.Parameters["@co"].Value = this.GetProperty(jcCoSeq)?.Value;
                    }

                    break;
                case LineType.SM:
                    break;
                default:
                    break;
            }

            cmd.ExecuteNonQuery();

            // A non-zero or null return code leaves the form unchanged.
            if (cmd.Parameters["@rcode"].Value as int? == 0)
            {
                // A DBNull output gives a null account, which is still written below.
                var glAcct = cmd.Parameters["@glacct"].Value as string;
                var glCo = this.GetProperty(glCoSeq)?.Value;

                // && binds tighter than ||, so this reads as (PO line with an SMWorkOrder item) or
                // an SM line. Those lines take the GL company returned by the procedure and also
                // store it as the AP default GL company.
                if (lineType == LineType.PO && poLineType == POLineType.SMWorkOrder || lineType == LineType.SM)
                {
                    glCo = cmd.Parameters["@smglco"].Value as int?;

                    this.SetFormPropertyAndActivate(apGlcoDefaultSeq, glCo, transaction);
                }

                // For other line types glCo is the line's current GL company, written back
                // unchanged alongside the new account.
                this.SetFormPropertyAndActivate(glCoSeq, glCo, transaction);
                this.SetFormPropertyAndActivate(glAcctSeq, glAcct, transaction);

                var message = cmd.Parameters["@msg"].Value;
            }
        }
    }
}
