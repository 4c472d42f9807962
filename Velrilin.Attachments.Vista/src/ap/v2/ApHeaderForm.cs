/*
 * Runs the bspHQPayTermsDateCalc procedure against the form's active record within the caller's
 * transaction.
 */
using Velrilin.Attachments.Vista.FormTooling;
using System.Data;

namespace Velrilin.Attachments.Vista.ap.v2
{
    public class ApHeaderForm : Form
    {
        /// <summary>
        /// paramMapping and transaction are passed unchanged to the procedure object.
        /// </summary>
        public void PayTermsDateCalc(string paramMapping, IDbTransaction transaction)
        {
            FormValidationProcedure fvp = new FormValidationProcedure("bspHQPayTermsDateCalc", paramMapping, transaction);
            fvp.ExecuteValidation(ActiveRecord);
        }

    }
}
