/*
 * Fills in and checks the fields of an AR batch entry line form, with every form write passed the
 * caller's transaction. LoadDefaultLineInfo looks up the line's earlier invoice line through the
 * stored procedure vspARTLGetExistingTransInfoInvoice. When the line exists, it copies the
 * returned values onto the form, branching on the returned line type. When it does not, it clears
 * some fields and defaults others from the saved header record. NewContractLine sets up and
 * validates a contract line, then chains amount, tax and retainage defaults, each step reading
 * what the step before it produced. NewContractLineV2 and NewMaterialLine only set the header or
 * company fields and validate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries._Services
{
    public static class LineTypeValidators
    {
        /// <summary>
        /// Maps the procedure's return value: 0 means the earlier invoice line was found and 7
        /// means it was not. Any other value ends up in the throwing branch of LoadDefaultLineInfo.
        /// </summary>
        private enum RCode
        {
            Exists = 0,
            DoesNotExist = 7
        }
        /// <summary>
        /// Validates the diffferent line types (Contract, Natural, Misc.) when not claiming back against an invoice line.
        /// This allows for defaulting within the form before explicitly validating its values.
        /// </summary>
        internal static void LoadDefaultLineInfo(FormTooling.Form form, IDictionary<string,object> savedRecordSet, IDbTransaction tran,
            CreditMemoApplyProperties creditMemoApplyProperties, ILogger logger)
        {
            //If creditMemoApplyProperties, Assign AppliedMth and ApplyTrans. 
            if(creditMemoApplyProperties != null)
            {
                // These run before the try block, so the emptiness checks on 130 and 131 below see
                // these values, and any exception thrown here is not rewrapped by the catch
                // blocks.
                form.SetFormPropertyAndActivate(130, creditMemoApplyProperties.AppliedMth, tran);
                form.SetFormPropertyAndActivate(131, creditMemoApplyProperties.AppliedTrans, tran);
            }
            
            try
            {
                // With no line number in 125, the method returns early and leaves the form alone,
                // apart from 130 and 131 if they were set above.
                if(String.IsNullOrEmpty(form.GetProperty(125)?.Value?.ToString()))
                {
                    //No ARLine yet, so we do not run the following query.
                    return;
                }
                //This check is only for Credit Memo Adjustment or Credit. If this is a WriteOff, we know that the ApplyMth and ApplyTrans will be null.
                if (String.IsNullOrEmpty(form.GetProperty(130)?.Value?.ToString()) || String.IsNullOrEmpty(form.GetProperty(131)?.Value?.ToString()))
                {
                    // Only logs and returns rather than throwing, so the caller carries on with
                    // the form unchanged.
                    logger.Info("Missing this Lines ApplyMth or ApplyTrans values. Adj, Credit or WriteOff has failed.");
                    return;
                }
                //Dapper parameters being set up as required by Viewpoint
                var parameters = new DynamicParameters();
                // The procedure parameters are filled from the form: the company from "GLCo", the
                // month from 130, the transaction from 131, and the line from 125 read as an int.
                parameters.Add("@arco", form.GetProperty("GLCo").Value, DbType.Int32, ParameterDirection.Input);
                parameters.Add("@mth", form.GetProperty(130).Value, DbType.DateTime, ParameterDirection.Input);
                parameters.Add("@artrans", form.GetProperty(131).Value, DbType.Int32, ParameterDirection.Input);
                parameters.Add("@arline", form.GetProperty(125).GetValue<int>(), DbType.Int32, ParameterDirection.Input);
                parameters.Add("@headertype", savedRecordSet["ARTransType"], DbType.String, direction: ParameterDirection.Input);
                // @rcode is bound as ReturnValue and so receives the procedure's RETURN code, not
                // an output column. The sizes given on the string output parameters below set the
                // lengths ADO.NET reserves for each returned value.
                parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
                parameters.Add("@errmsg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 60);
                parameters.Add("@linetype", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 1);
                parameters.Add("@item", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 16);
                parameters.Add("@material", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 20);
                parameters.Add("@linedesc", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 30);
                parameters.Add("@taxgroup", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@taxcode", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 10);
                parameters.Add("@rectype", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@jcco", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@contract", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 10);
                parameters.Add("@inco", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@loc", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 10);
                parameters.Add("@matlgroup", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@um", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 3);
                parameters.Add("@ecm", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 1);
                parameters.Add("@glco", null, System.Data.DbType.Int16, System.Data.ParameterDirection.Output);
                parameters.Add("@glacct", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 20);

                //Execute the SP.
                tran.Connection.Execute("vspARTLGetExistingTransInfoInvoice", parameters, tran, commandType: System.Data.CommandType.StoredProcedure);

                // Casting an int to an enum never fails, so an unexpected code still gets here and
                // is handled by the final else branch.
                RCode rCode = (RCode)parameters.Get<int>("@rcode");

                if (rCode == RCode.Exists)
                {
                    //Load all the Response values onto the DefaultingParameters model, so we can use that to default the form values correctly.
                    form.SetProperty(132, form.GetProperty(125)?.Value, tran);
                    // The same @taxcode output is written to both 195 and 126 (further down), so
                    // the two fields start out with the same code.
                    form.ApplyDefaultValueIfNotSet(190, parameters.Get<short?>("@taxgroup"), tran);
                    form.ApplyDefaultValueIfNotSet(195, parameters.Get<string>("@taxcode"), tran);
                    form.ApplyDefaultValueIfNotSet(175, parameters.Get<short?>("@rectype"), tran);
                    form.ApplyDefaultValueIfNotSet(155, parameters.Get<short?>("@jcco"), tran);
                    form.ApplyDefaultValueIfNotSet(160, parameters.Get<string>("@contract"), tran);
                    form.ApplyDefaultValueIfNotSet(314, parameters.Get<short?>("@inco"), tran);
                    form.ApplyDefaultValueIfNotSet(315, parameters.Get<string>("@loc"), tran);
                    form.ApplyDefaultValueIfNotSet(150, parameters.Get<short?>("@matlgroup"), tran);
                    form.ApplyDefaultValueIfNotSet(220, parameters.Get<string>("@um"), tran);
                    form.ApplyDefaultValueIfNotSet(235, parameters.Get<string>("@ecm"), tran);
                    form.ApplyDefaultValueIfNotSet(126, parameters.Get<string>("@taxcode"), tran);
                    form.ApplyDefaultValueIfNotSet(185, parameters.Get<string>("@glacct"), tran); //LineGLAcct
                    // The GL account is validated before the line type branches, so it is checked
                    // even when the returned type matches none of them and 145 stays unset.
                    form.ValidateProperty(185); //LineGLAcct

                    // The returned line type is compared with the description strings of
                    // ARLineTypes. Every branch fills 145 and the description 165. The Contract
                    // branch also validates item 161, the Material branch validates material 162,
                    // and the Material and Other branches both set 295 to 0.
                    if (parameters.Get<string>("@linetype") == ARLineTypes.Contract.GetEnumDescription())
                    {
                        form.ApplyDefaultValueIfNotSet(145, parameters.Get<string>("@linetype"), tran);
                        form.ApplyDefaultValueIfNotSet(161, parameters.Get<string>("@item"), tran);
                        form.ValidateProperty(161); //Contract Item
                        form.ApplyDefaultValueIfNotSet(165, parameters.Get<string>("@linedesc"), tran);
                    }
                    else if (parameters.Get<string>("@linetype") == ARLineTypes.Material.GetEnumDescription())
                    {
                        form.ApplyDefaultValueIfNotSet(145, parameters.Get<string>("@linetype"), tran);
                        form.ApplyDefaultValueIfNotSet(162, parameters.Get<string>("@material"), tran);
                        form.ValidateProperty(162); //Material
                        form.ApplyDefaultValueIfNotSet(165, parameters.Get<string>("@linedesc"), tran);
                        form.ApplyDefaultValueIfNotSet(295, 0, tran); //IsSales = 0
                    }
                    else if (parameters.Get<string>("@linetype") == ARLineTypes.Other.GetEnumDescription())
                    {
                        form.ApplyDefaultValueIfNotSet(145, parameters.Get<string>("@linetype"), tran);
                        form.ApplyDefaultValueIfNotSet(165, parameters.Get<string>("@linedesc"), tran);
                        form.ApplyDefaultValueIfNotSet(295, 0, tran); //IsSales = 0
                    }
                    else if (parameters.Get<string>("@linetype") == ARLineTypes.F.GetEnumDescription())
                    {
                        form.ApplyDefaultValueIfNotSet(145, parameters.Get<string>("@linetype"), tran);
                        form.ApplyDefaultValueIfNotSet(165, parameters.Get<string>("@linedesc"), tran);
                    }
                }
                else if (rCode == RCode.DoesNotExist)
                {
                    //setting this to null first must be done to accommodate the br at the subproc level
                    form.SetProperty(132, null, tran);

                    // On the not-found path the procedure still returns a line type, and it
                    // becomes the default for 145.
                    form.ApplyDefaultValueIfNotSet(145, parameters.Get<string>("@linetype"), tran);

                    // Each header value is applied only when its string form is non-empty, so a
                    // null or blank header field never becomes the line default.
                    if (!String.IsNullOrEmpty(savedRecordSet["RecType"]?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet(175, savedRecordSet["RecType"], tran);
                    }

                    if (!String.IsNullOrEmpty(savedRecordSet["JCCo"]?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet(155, savedRecordSet["JCCo"], tran);
                    }

                    if (!String.IsNullOrEmpty(savedRecordSet["Contract"]?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet(160, savedRecordSet["Contract"], tran);
                    }

                    //Apparently this actually functions
                    form.SetProperty(314, null, tran); //Inco
                    // Both fields are cleared on every not-found path, whatever the line type.
                    form.SetProperty(315, null, tran); //Loc

                    // For material lines, 220 is copied from 142, or set to null when 142 is
                    // empty. Example: 142 holds "EA", so 220 becomes "EA", the strings match, and
                    // 235 defaults from 141, or to "E" if 141 is null. GetProperty(142) is used
                    // without a null check, so a missing property raises an exception that the
                    // general catch rewraps.
                    if (parameters.Get<string>("@linetype") == ARLineTypes.Material.GetEnumDescription())
                    {
                        if(!String.IsNullOrEmpty(form.GetProperty(142).Value?.ToString()))
                        {
                            form.SetProperty(220, form.GetProperty(142).Value, tran);
                        }
                        else
                        {
                            form.SetProperty(220, null, tran); //Material UM
                        }

                        if (form.GetProperty(142).Value?.ToString() == form.GetProperty(220).Value?.ToString())
                        {
                            form.ApplyDefaultValueIfNotSet(235, form.GetProperty(141).Value ?? "E", tran); //MatlECM
                        }
                        else
                        {
                            form.ApplyDefaultValueIfNotSet(235, form.GetProperty(149).Value ?? "E", tran); //PRCO_ECM
                        }
                    }
                    else
                    {
                        // Lines of any type other than material have both UM 220 and ECM 235
                        // cleared.
                        form.SetProperty(220, null, tran);
                        form.SetProperty(235, null, tran); //ECM
                    }
                }
                else
                {
                    // Any other return code throws with the procedure's @errmsg text. The general
                    // catch below rewraps it, so the message becomes "Error when loading default
                    // line info: " followed by the exception text.
                    throw new Exception(parameters.Get<string>("@errmsg"));
                }
                
                // Runs after both the found and not-found branches. Any value of 135 other than
                // "W" resets 303 to "0.00".
                if(form.GetProperty(135)?.Value.ToString() != "W")
                {
                    //If not WriteOff, then we do not want a Cash Discount
                    //  This needs to be done everytime we delete all lines
                    form.SetProperty(303, "0.00", tran);
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // The original exception is placed into the message text through interpolation
                // rather than passed as InnerException, so callers see only a plain Exception.
                throw new Exception($"Sql Exception when loading default line info: {e}");
            }
            catch (Exception e)
            {
                throw new Exception($"Error when loading default line info: {e}");
            }
        }

        /// <summary>
        /// Sets the header company, the contract and line type "C", then validates the whole record
        /// before reading any values. Reading afterwards means the inputs reflect whatever
        /// validation filled in. The property numbers here belong to this contract line form.
        /// </summary>
        internal static void NewContractLine(AddLineParams addLineParams)
        {
            var tran = addLineParams.Transaction;
            var contractInvoiceLineForm = addLineParams.Form;
            var savedRecordSet = addLineParams.SavedRecordSet;

            contractInvoiceLineForm.SetFormPropertyAndActivate("JCCo", savedRecordSet["JCCo"], tran);
            contractInvoiceLineForm.SetFormPropertyAndActivate("Contract", savedRecordSet["Contract"], tran);
            contractInvoiceLineForm.SetFormPropertyAndActivate("LineType", "C", tran);


            contractInvoiceLineForm.ValidateActiveRecord();

            var jcco = contractInvoiceLineForm.GetProperty(145).Value?.ToString();
            var project = contractInvoiceLineForm.GetProperty(235).Value?.ToString();
            var item = contractInvoiceLineForm.GetProperty(320).Value?.ToString();
            var costType = contractInvoiceLineForm.GetProperty(205).Value?.ToString();
            var acct = contractInvoiceLineForm.GetProperty(225).Value?.ToString();
            var ium = contractInvoiceLineForm.GetProperty(215).Value?.ToString();
            var contractAmt = contractInvoiceLineForm.GetProperty(245).Value?.ToString();
            // The defaulted base amount is computed once and reused for the tax basis, the total
            // amount and the retainage below.
            var defaultedBaseAmount = FrmArInvoiceEntryMethods.DefaultingForAmount(contractAmt, jcco, project, item, costType, acct, ium);

            var fTaxCode = contractInvoiceLineForm.GetProperty(195).Value?.ToString();
            var arcoTaxRetg = contractInvoiceLineForm.GetProperty(1030).Value?.ToString();
            var arcoSeparateRetgTax = contractInvoiceLineForm.GetProperty(1035).Value?.ToString();
            var retainage = contractInvoiceLineForm.GetProperty(300).Value?.ToString();

            // The default is passed as a delegate, so 265 is read when it is invoked rather than
            // when it is created. The null arguments leave those inputs unset for this call.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("TaxBasis",
                () =>
                    FrmArInvoiceEntryMethods.DefaultingForTaxBasis(
                        contractInvoiceLineForm.GetProperty(265).Value?.ToString(),
                        null,
                        null,
                        fTaxCode, arcoTaxRetg,
                        arcoSeparateRetgTax,
                        defaultedBaseAmount,
                        retainage), tran);

            var taxRate = contractInvoiceLineForm.GetProperty(137).Value?.ToString();

            // This must come after TaxBasis, because it reads 265 again when invoked and so picks
            // up a basis that was just defaulted.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("TaxAmount",
                () =>
                    FrmArInvoiceEntryMethods.DefaultingForTaxAmount(
                        contractInvoiceLineForm.GetProperty(275).Value?.ToString(),
                        null,
                        fTaxCode,
                        taxRate,
                        contractInvoiceLineForm.GetProperty(265).Value?.ToString()), tran);

            var retgTax = contractInvoiceLineForm.GetProperty(280).Value?.ToString();

            // The total combines the base amount and the current "TaxAmount", each falling back to
            // "0", with the retainage tax. For that reason it has to follow the TaxAmount step.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("Amount",
                () =>
                    FrmArInvoiceEntryMethods.CalcTotalAmount(
                        defaultedBaseAmount ?? "0",
                        contractInvoiceLineForm.GetProperty("TaxAmount").Value?.ToString() ?? "0",
                        retgTax), tran);

            var retgPct = contractInvoiceLineForm.GetProperty(138).Value?.ToString();

            // Retainage is derived from the base amount, the company value and the percentage read
            // from 138. That same percentage is then written to "RetgPct" and activated.
            var defaultRetainage = FrmArInvoiceEntryMethods.CalcRetg(defaultedBaseAmount, jcco, retgPct);

            contractInvoiceLineForm.SetFormPropertyAndActivate("RetgPct", retgPct, tran);
            // The GL account default comes from 143 as read after validation.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("GLAcct", contractInvoiceLineForm.GetProperty(143).Value, tran);
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("Retainage", defaultRetainage, tran);
        }

        /// <summary>
        /// Sets only the header company and contract, defaults "ContactUnits" to 0, then sets line
        /// type "C" and validates. Unlike NewContractLine, it leaves amounts, tax and retainage to
        /// the form.
        /// </summary>
        internal static void NewContractLineV2(FormTooling.Form contractInvoiceLineForm, IDictionary<string,object> savedRecordSet, IDbTransaction transaction)
        {
            contractInvoiceLineForm.SetFormPropertyAndActivate("JCCo", savedRecordSet["JCCo"], transaction);
            contractInvoiceLineForm.SetFormPropertyAndActivate("Contract", savedRecordSet["Contract"], transaction);
            //This was in the POC. But if we default this, we only do this earlier.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("ContactUnits", 0, transaction); //Company founds I must validate this for some reason otherwise it gets lost

            //This SHOULD cascade down to JCCo and Contract being validated
            contractInvoiceLineForm.SetFormPropertyAndActivate("LineType", "C", transaction);
            contractInvoiceLineForm.ValidateActiveRecord();
        }

        /// <summary>
        /// Takes the material group from the company record and the UM from the incoming line, then
        /// validates the record.
        /// </summary>
        internal static void NewMaterialLine(AddLineParams addLineParams)
        {
            var line = addLineParams.Line;
            var tran = addLineParams.Transaction;
            var materialInvoiceLineForm = addLineParams.Form;
            var hqCoRecord = addLineParams.CompanyInfo;

            var lineUM = line.Value<string>("UM");

            materialInvoiceLineForm.SetFormPropertyAndActivate("MatlGroup", hqCoRecord.MatlGroup, tran);

            // An empty UM or "LS" in any case deactivates ECM before validation. Example: "ls"
            // deactivates it, while "EA" leaves it active.
            if (String.IsNullOrEmpty(lineUM) || String.Equals(lineUM, "LS", StringComparison.InvariantCultureIgnoreCase))
            {
                materialInvoiceLineForm.DeactivateFormProperties(new[] { "ECM" });
            }


            materialInvoiceLineForm.ValidateActiveRecord();
        }
    }
}
