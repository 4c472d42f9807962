#region ---Using Directives---

using System;
using System.Data;
using System.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.FormToolingV2;

#endregion

namespace Velrilin.Attachments.Vista.ap.v2;

/// <summary>
/// Extensions methods for Form type allowing for specific business logic
/// for the inter accounts payable header.
/// </summary>
public static class APFormExtension
{
    /// <summary>
    /// Will set the CMCo/CMAcct properties to the corresponding values in CMCoSeq and CMAcctSeq.
    /// If the PayMethod is set to 'S' then CMCo/CMAcct will be set.  Otherwise,
    /// it will just do an Vendor validation, to update based on the vendors settings from
    /// VENDORGRP and flow down from there.
    /// </summary>
    /// <param name="form">Current form instance.</param>
    /// <param name="cmCoSeq">CM Company sequence.</param>
    /// <param name="cmAcctSeq">CM Account sequence.</param>
    /// <param name="vendorSeq">Vendor sequence.</param>
    /// <param name="paymethodSeq">Payment method sequence.</param>
    /// <param name="csCMCoSeq">CSCMCo sequence.</param>
    /// <param name="csCMAcctSeq">CSCMAcct sequence.</param>
    /// <param name="transaction">Database transaction.</param>
    public static void SetDefaultCMAcctIfNotSet(this global::Velrilin.Attachments.Vista.FormTooling.Form form, int cmCoSeq, int cmAcctSeq, int vendorSeq, int paymethodSeq, int csCMCoSeq, int csCMAcctSeq, IDbTransaction transaction)
    {
        // Both CS properties are activated on every call, even when the pay method is not 'S' and
        // they are never read.
        form.ActivateFormProperties(new[] { csCMCoSeq, csCMAcctSeq });

        // Value must be set and non-null before ToString is called, so an unset or null pay method
        // skips this branch without throwing. ToUpper makes a lowercase "s" count as 'S' too.
        if (form.GetProperty(paymethodSeq).IsSet && form.GetProperty(paymethodSeq).Value != null && form.GetProperty(paymethodSeq).Value.ToString().ToUpper().Equals("S"))
        {
            form.SetProperty(cmCoSeq, form.GetProperty(csCMCoSeq).Value, transaction);
            form.SetProperty(cmAcctSeq, form.GetProperty(csCMAcctSeq).Value, transaction);
        }
        else if (form.GetProperty(vendorSeq).IsSet)
        {
            // Reached when the pay method is unset, null or not 'S'. CMCo/CMAcct are not written
            // here, and if the vendor is unset as well the method does nothing.
            form.ValidateProperty(vendorSeq);
        }
    }
    
    /// <summary>
    /// Will set the CMCo/CMAcct properties to the corresponding values in CMCoSeq and CMAcctSeq.
    /// If the PayMethod is set to 'S' then CMCo/CMAcct will be set.  Otherwise,
    /// it will just do an Vendor validation, to update based on the vendors settings from
    /// VENDORGRP and flow down from there.
    /// </summary>
    /// <param name="form">Current form instance.</param>
    /// <param name="cmCoSeq">CM Company sequence.</param>
    /// <param name="cmAcctSeq">CM Account sequence.</param>
    /// <param name="vendorSeq">Vendor sequence.</param>
    /// <param name="paymethodSeq">Payment method sequence.</param>
    /// <param name="csCMCoSeq">CSCMCo sequence.</param>
    /// <param name="csCMAcctSeq">CSCMAcct sequence.</param>
    /// <param name="transaction">Database transaction.</param>
    public static void SetDefaultCMAcctIfNotSet(this FormToolingV2.Form form, int cmCoSeq, int cmAcctSeq, int vendorSeq, int paymethodSeq, int csCMCoSeq, int csCMAcctSeq, IDbTransaction transaction)
    {
        form.ActivateFormProperties([csCMCoSeq, csCMAcctSeq]);

        // Same rule as the other overload: set and non-null first, then a case-insensitive match
        // on 'S'.
        if (form.GetProperty(paymethodSeq).IsSet && form.GetProperty(paymethodSeq).Value != null && form.GetProperty(paymethodSeq).Value.ToString().ToUpper().Equals("S"))
        {
            form.SetProperty(cmCoSeq, form.GetProperty(csCMCoSeq).Value, transaction);
            form.SetProperty(cmAcctSeq, form.GetProperty(csCMAcctSeq).Value, transaction);
        }
        else if (form.GetProperty(vendorSeq).IsSet)
        {
            // Without a set vendor this overload also leaves every property untouched.
            form.ValidateProperty(vendorSeq);
        }
    }

    /// <summary>
    /// Will set the CMCo/CMAcct properties to the corresponding values in CMCoSeq and CMAcctSeq if the payment method equals 'S'.
    /// </summary>
    /// <param name="form">Current form instance.</param>
    /// <param name="cmCoSeq">CM Company sequence.</param>
    /// <param name="cmAcctSeq">CM Account sequence.</param>
    /// <param name="paymethodSeq">Payment method sequence.</param>
    /// <param name="csCMCoSeq">CSCMCo sequence.</param>
    /// <param name="csCMAcctSeq">CSCMAcct sequence.</param>
    /// <param name="transaction">Database transaction.</param>
    public static void SetDefaultCMAcct(this FormToolingV2.Form form, int cmCoSeq, int cmAcctSeq, int paymethodSeq, int csCMCoSeq, int csCMAcctSeq, IDbTransaction transaction)
    {
        form.ActivateFormProperties([csCMCoSeq, csCMAcctSeq]);

        // Unlike SetDefaultCMAcctIfNotSet there is no vendor fallback, so any pay method other
        // than 'S' leaves CMCo/CMAcct as they are.
        if (form.GetProperty(paymethodSeq).IsSet && form.GetProperty(paymethodSeq).Value != null && form.GetProperty(paymethodSeq).Value.ToString().ToUpper().Equals("S"))
        {
            form.SetProperty(cmCoSeq, form.GetProperty(csCMCoSeq).Value, transaction);
            form.SetProperty(cmAcctSeq, form.GetProperty(csCMAcctSeq).Value, transaction);
        }
    }
}
