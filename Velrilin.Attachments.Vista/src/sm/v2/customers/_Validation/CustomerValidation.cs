/*
 * Checks cross-field rules on a filled customer form and returns a list of DetailedError, empty
 * when every rule passes. Delivery fields are checked only when DeliveryTo is "O". A bill-to
 * customer is required only when AlternateBillTo is "Y". Both handlers call this before saving and
 * turn any error into a bad-request result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.sm.v2.customers._Validation
{
    public class CustomerValidation
    {
        public static List<DetailedError> Validate(Form form, string alternateBillTo)
        {
            List<DetailedError> errors = new List<DetailedError>();

            // These are exact string matches, so lowercase "o" or "y" skips the related checks.
            if (form.GetProperty("DeliveryTo").GetValue<string>() == "O")
            {
                var deliveryErrors = ValidateDelivery(form);
                errors.AddRange(deliveryErrors);
            }

            if (alternateBillTo == "Y")
            {
                var arErrors = ValidateBillToARCustomer(form);
                errors.AddRange(arErrors);
            }

            return errors;
        }

        private static List<DetailedError> ValidateBillToARCustomer(Form form)
        {
            List<DetailedError> errors = new List<DetailedError>();

            // Null and empty both count as missing.
            if (string.IsNullOrEmpty(form.GetProperty("BillToARCustomer").GetValue<string>()))
            {
                errors.Add(new DetailedError { 
                    Source = new List <string> { "BillToARCustomer" },
                    Text = "BillToARCustomer is required when AlternateBillTo = Y"
                });
            }

            return errors;
        }

        private static List<DetailedError> ValidateDelivery(Form form)
        {
            // DeliveryMethod must be set when DeliveryTo is "O"; a missing value is reported
            // as an error.
            var deliveryMethod = form.GetProperty("DeliveryMethod").GetValue<string>();
            var errors = new List<DetailedError>();

            // Only a null value stops here, with one error; an empty DeliveryMethod passes this
            // check and falls into the email branch below.
            if (deliveryMethod == null)
            {
                errors.Add(new DetailedError { Source = new List <string>{ "DeliveryMethod" },
                    Text = "DeliveryMethod is required when DeliveryTo = O"
                });
                return errors;
            }

            // The local function adds to the shared errors list and names the current method, e.g.
            // method "E" with an empty BillingEmail gives "BillingEmail is required when
            // DeliveryTo = O and DeliveryMethod = E".
            void Validate(string fieldName)
            {
                if (string.IsNullOrEmpty(form.GetProperty(fieldName).GetValue<string>()))
                {
                    errors.Add(new DetailedError { Source = new List <string>{ fieldName },
                        Text = $"{fieldName} is required when DeliveryTo = O and DeliveryMethod = {deliveryMethod}"
                    });
                }
            }

            // "P" requires the postal billing fields; any other method requires only BillingEmail.
            if (deliveryMethod.Equals("P"))
            {
                Validate("BillingName");
                Validate("BillingAddress1");
                Validate("BillingCity");
                Validate("BillingState");
                Validate("BillingPostalCode");
                Validate("BillingCountry");
                Validate("BillingState");

            }
            else
            {
                Validate("BillingEmail");
            }

            return errors;
        }
    }
}
