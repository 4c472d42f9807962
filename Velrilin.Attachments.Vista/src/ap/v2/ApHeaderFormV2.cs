#region ---Using Directives---

using System.Data;

using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;

#endregion

namespace Velrilin.Attachments.Vista.ap.v2;

public class ApHeaderFormV2 : Form
{
    /// <summary>
    /// Calculates the PayTerms Due Date.  The form looks for a parameter
    /// of CurrentDateProperty, used for the discount date and amount.
    ///
    ///         HQPayTermsDateCalc: bspHQPayTermsDateCalc.
    /// </summary>
    /// <param name="paramMapping">Parameter Mapping</param>
    /// <param name="transaction">Transaction if needed.</param>
    public void PayTermsDateCalc(string paramMapping, IDbTransaction transaction)
    {
        var validationProcedure = new ValidationProcedure("bspHQPayTermsDateCalc", paramMapping, transaction);

        validationProcedure.ExecuteValidation(ActiveRecord);
    }
}
