/*
 * Fills in cost and price fields on a completed work order form, writing each value through
 * SetFormPropertyAndActivate inside the caller's transaction. SetMaterialCost keeps ActualCost and
 * MaterialCost in step, and SetPriceQuantity gives PriceQuantity a default. SetPriceRate asks the
 * database function vfSMGetStandardItemRate for a billable rate, and SetPriceTotal copies cost
 * values into unset price fields for billable batch lines. SetPriceRate sends whatever
 * PriceQuantity holds when it runs as @PriceQty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.sm.v2.wo_work_completeds.add_misc
{
    public class WorkOrderCompleteForm : Form
    {
        public void SetMaterialCost(IDbTransaction trans)
        {
            // For material lines (CostType "M") with a MaterialCost, ActualCost takes that value.
            // In every other case an unset MaterialCost is filled from ActualCost. For example,
            // CostType "L" with MaterialCost unset and ActualCost 50 gives MaterialCost 50.
            // CostType "L" with MaterialCost already set changes nothing.
            if
                (
                    GetProperty("CostType").Value?.ToString() == "M" &&
                    GetProperty("MaterialCost").IsSet
                )
            {
                this.SetFormPropertyAndActivate("ActualCost", GetProperty("MaterialCost").Value, trans);
                return;
            }
            else if
                (
                    !GetProperty("MaterialCost").IsSet
                )
            {
                this.SetFormPropertyAndActivate("MaterialCost", GetProperty("ActualCost").Value, trans);
            }
        }

        public void SetPriceQuantity(IDbTransaction trans)
        {
            // A PriceQuantity that is already set is never changed. Otherwise CostQuantity 3 gives
            // PriceQuantity 3, and with no CostQuantity it falls back to 1.
            if
                (
                    !GetProperty("PriceQuantity").IsSet
                )
            {
                if
                    (
                        !GetProperty("CostQuantity").IsSet
                    )
                {
                    this.SetFormPropertyAndActivate("PriceQuantity", 1, trans);
                    return;
                }

                this.SetFormPropertyAndActivate("PriceQuantity", GetProperty("CostQuantity").Value, trans);
            }
        }

        public void SetPriceRate(IDbTransaction trans)
        {
            // The transaction's connection and the transaction itself are cast to the SqlClient
            // types, so the caller must pass a SqlTransaction.
            using (SqlCommand cmd = new SqlCommand("SELECT BillableRate FROM dbo.vfSMGetStandardItemRate(@SMCo,@WorkOrder,@Scope,@Date,@StandardItem,@Agreement,@Revision,@NonBillable,@UseAgreementRates,@CostQty,@CostTotal,@PriceQty,@PredictiveRateTemplate)", (SqlConnection)trans.Connection, (SqlTransaction)trans)
            {
                Parameters =
                {
                    { "@SMCo", SqlDbType.TinyInt }
                }
            })
            {
                // SMCo, WorkOrder, Scope, Date and UseAgreementRates are passed unchanged and are
                // expected to hold values. Only the optional inputs below turn null into DBNull.
                cmd.Parameters["@SMCo"].Value = GetProperty("SMCo").Value;
                cmd.Parameters.Add("@WorkOrder", SqlDbType.Int);
                cmd.Parameters["@WorkOrder"].Value = GetProperty("WorkOrder").Value;
                cmd.Parameters.Add("@Scope", SqlDbType.Int);
                cmd.Parameters["@Scope"].Value = GetProperty("Scope").Value;
                cmd.Parameters.Add("@Date", SqlDbType.Date);
                cmd.Parameters["@Date"].Value = GetProperty("Date").Value;
                cmd.Parameters.Add("@StandardItem", SqlDbType.VarChar);
                cmd.Parameters["@StandardItem"].Value = GetProperty("StandardItem").Value ?? DBNull.Value;
                cmd.Parameters.Add("@Agreement", SqlDbType.VarChar);
                cmd.Parameters["@Agreement"].Value = GetProperty("Agreement").Value ?? DBNull.Value;
                cmd.Parameters.Add("@Revision", SqlDbType.Int);
                cmd.Parameters["@Revision"].Value = GetProperty("Revision").Value ?? DBNull.Value;
                cmd.Parameters.Add("@NonBillable", SqlDbType.Char);
                // A missing NonBillable is sent as "N" rather than NULL.
                cmd.Parameters["@NonBillable"].Value = GetProperty("NonBillable").Value ?? "N";
                cmd.Parameters.Add("@UseAgreementRates", SqlDbType.Char);
                cmd.Parameters["@UseAgreementRates"].Value = GetProperty("UseAgreementRates").Value;
                cmd.Parameters.Add("@CostQty", SqlDbType.Decimal);
                cmd.Parameters["@CostQty"].Value = GetProperty("CostQuantity").Value ?? DBNull.Value;
                cmd.Parameters.Add("@CostTotal", SqlDbType.Decimal);
                cmd.Parameters["@CostTotal"].Value = GetProperty("CostTotal").Value ?? DBNull.Value;
                cmd.Parameters.Add("@PriceQty", SqlDbType.Decimal);
                cmd.Parameters["@PriceQty"].Value = GetProperty("PriceQuantity").Value ?? DBNull.Value;
                cmd.Parameters.Add("@PredictiveRateTemplate", SqlDbType.VarChar, 10);
                // No predictive rate template is ever supplied.
                cmd.Parameters["@PredictiveRateTemplate"].Value = DBNull.Value;


                // A non-null rate always overwrites PriceRate, even one the user set; a DBNull
                // result is treated the same as no row.
                object newRate = cmd.ExecuteScalar();
                // validRate stays 0 when the scalar cannot be parsed. It is used only on the
                // non-null branch below.
                decimal.TryParse(newRate?.ToString(), out decimal validRate);
                if (newRate is not null && newRate is not DBNull)
                {
                    this.SetFormPropertyAndActivate("PriceRate", validRate, trans);
                    return;
                }
                // When no rate comes back, a PriceRate the user already set is kept. Only an unset
                // PriceRate becomes 0.
                if (
                        !GetProperty("PriceRate").IsSet
                    )
                {
                    this.SetFormPropertyAndActivate("PriceRate", 0m, trans);
                }
            }
        }


        /// <summary>
        /// A NonBillable value of "Y" counts as non-billable; other values that are not an integer,
        /// such as "N", parse as 0 and count as billable here.
        /// </summary>
        public void SetPriceTotal(IDbTransaction trans)
        {
            // "Y" does not parse as an integer and leaves nonBillable at 0, so the explicit "Y"
            // test below is still needed. A value such as "1" parses to 1 and also counts as
            // non-billable.
            int.TryParse(GetProperty("NonBillable").Value?.ToString(), out int nonBillable);

            // Price defaults are applied only to lines that belong to a batch (InUseBatchID set)
            // and are billable.
            if
                (
                    GetProperty("InUseBatchID").IsSet &&
                    nonBillable == 0 &&
                    GetProperty("NonBillable").Value?.ToString() != "Y"
                )
            {
                // Each price field is filled only when unset, from its cost counterpart: quantity
                // from CostQuantity, rate from CostRate, total from ActualCost.
                if
                    (
                        !GetProperty("PriceQuantity").IsSet
                    )
                {
                    this.SetFormPropertyAndActivate("PriceQuantity", GetProperty("CostQuantity"), trans);
                }
                if
                    (
                        !GetProperty("PriceRate").IsSet
                    )
                {
                    this.SetFormPropertyAndActivate("PriceRate", GetProperty("CostRate"), trans);
                }
                if
                    (
                        !GetProperty("PriceTotal").IsSet
                    )
                {
                    this.SetFormPropertyAndActivate("PriceTotal", GetProperty("ActualCost"), trans);
                }
            }
        }
    }
}
