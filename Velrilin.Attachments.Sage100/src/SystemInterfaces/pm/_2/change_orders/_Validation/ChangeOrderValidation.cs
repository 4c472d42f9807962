/*
 * Checks a change order before an add or change request is built and returns the error list
 * together with the model, which may have been filled in. For a change, a blank number, status or
 * description is copied from the stored record read through ChangeOrdersDataReader, and no errors
 * are raised. Any other action value is treated as an add, which requires a prime status. Both
 * paths then apply the approved-date rule.
 */
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders._Validation
{
    public static class ChangeOrderValidation
    {
        public const int ADD_ACTION = 1;
        public const int CHANGE_ACTION = 2;

        private const int APPROVED_STATUS = 1;

        public static (List<ActionError> Validation, ChangeOrder ChangeOrder) Validate(
            ChangeOrder changeOrder,
            int action,
            Sage100SystemConfig systemConfig,
            ILogger logger)
        {
            var validationErrors = new List<ActionError>();

            if (action == CHANGE_ACTION)
            {
                changeOrder = ValidateChangeRequireFields(changeOrder, systemConfig, logger);
            }
            else
            {
                var errors = ValidateAddRequireFields(changeOrder);
                foreach (var error in errors)
                {
                    validationErrors.Add(error);
                }
            }

            // This check reads PrimeChangeStatus after a change fills it from the stored record.
            if (!ValidateApprovedDate(changeOrder))
            {
                // The error is inserted at index 0 so it comes ahead of any required-field error.
                validationErrors.Insert(0, new ActionError
                {
                    Text = "Cannot set approved date when the status is not '1 - Approved'."
                });
            }

            return (validationErrors, changeOrder);
        }

        private static List<ActionError> ValidateAddRequireFields(ChangeOrder changeOrder)
        {
            var errors = new List<ActionError>();

            if (!changeOrder.PrimeChangeStatus.HasValue)
            {
                errors.Add(new ActionError { Text = $"Error: Change Order Prime Status is required" });
            }

            return errors;
        }
        
        /// <summary>
        /// ChangeOrderId must have a value, since .Value is read directly. When no stored record
        /// exists, the model is returned unchanged. Only fields left null or empty are taken from
        /// the record, so supplied values are kept.
        /// </summary>
        private static ChangeOrder ValidateChangeRequireFields(
            ChangeOrder changeOrder,
            Sage100SystemConfig systemConfig,
            ILogger logger)
        {
            var reader = new ChangeOrdersDataReader(systemConfig, logger);
            var currentChangeOrder = reader.GetSage100Object(changeOrder.ChangeOrderId.Value);

            if (currentChangeOrder != null)
            {
                if (string.IsNullOrEmpty(changeOrder.ChangeOrderNumber))
                {
                    changeOrder.ChangeOrderNumber = currentChangeOrder["change_num"].ToString();
                }
                
                if (!changeOrder.PrimeChangeStatus.HasValue)
                {
                    changeOrder.PrimeChangeStatus = currentChangeOrder["status"].Value<int>();
                }

                if (string.IsNullOrEmpty(changeOrder.Desc))
                {
                    changeOrder.Desc = currentChangeOrder["description"].ToString();
                }
            }

            return changeOrder;
        }

        /// <summary>
        /// Fails only when an approved date is given and the status is not 1. The comparison is
        /// lifted over the nullable status, so a date with status 2 fails, and a date with no
        /// status also fails because null != 1 is true. A model with no approved date always
        /// passes.
        /// </summary>
        private static bool ValidateApprovedDate(ChangeOrder changeOrder)
        {
            if (changeOrder.ApprovedDate != null && changeOrder.PrimeChangeStatus != APPROVED_STATUS)
            {
                return false;
            }

            return true;
        }
    }
}
