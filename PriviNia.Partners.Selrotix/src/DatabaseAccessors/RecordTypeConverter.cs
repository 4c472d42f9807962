/*
 * Maps between three ways of naming a record kind: a ConformedTrackingType parsed from text, the
 * ViewpointBillType table it is imported into, and that table's friendly name or
 * IVPImportTemplate. A caller can parse a tracking's type name, get its header table with
 * GetViewpointBillingType, and use that table for the template or the notification name. The
 * methods keep no state, and every call to GetImportTemplateFromBillType builds a new template.
 */
using System;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    /// <summary>
    /// Converts between the tracked conformed record types, the Viewpoint tables they are imported
    /// into, their import templates and the names notifications show.
    /// </summary>
    public static class RecordTypeConverter
    {
        /// <summary>
        /// Parses a tracking's ConformedRecordType ("ApInvoice", ...); an unknown name throws.
        /// </summary>
        public static ConformedTrackingType ConvertStringToConformedTrackingType(string conformedRecordType)
        {
            // Passing true makes the match case-insensitive, so "apinvoice" gives ApInvoice; a
            // null name throws ArgumentNullException, and an empty or unknown name throws
            // ArgumentException.
            return (ConformedTrackingType)Enum.Parse(typeof(ConformedTrackingType), conformedRecordType, true);
        }

        /// <summary>
        /// Returns only header tables; line tables such as APUL and ARBL never come out of this
        /// method.
        /// </summary>
        public static ViewpointBillType GetViewpointBillingType(ConformedTrackingType trackingType)
        {
            switch (trackingType)
            {
                case ConformedTrackingType.ApInvoice:
                    return ViewpointBillType.APUI;
                case ConformedTrackingType.ArInvoice:
                    return ViewpointBillType.ARBH;
                case ConformedTrackingType.EquipmentUsage:
                    return ViewpointBillType.EMBF;
                case ConformedTrackingType.MaterialUsage:
                    return ViewpointBillType.JCCB;
                case ConformedTrackingType.TimeEntry:
                    return ViewpointBillType.PRTB;
                // Any other tracking type, including a number cast to the enum, throws rather than
                // falling back to a table.
                default:
                    throw new ArgumentOutOfRangeException(nameof(trackingType), trackingType, null);
            }
        }

        /// <summary>
        /// The header and line tables of one invoice share a name, so a notification reads the same
        /// for either.
        /// </summary>
        public static string GetFriendlyRecordNameFromBillType(ViewpointBillType billType)
        {
            switch (billType)
            {
                case ViewpointBillType.APUI:
                case ViewpointBillType.APUL:
                    return "AP Invoice";
                case ViewpointBillType.ARBH:
                case ViewpointBillType.ARBL:
                    return "AR Invoice";
                case ViewpointBillType.JCCB:
                    return "Material Job Cost";
                case ViewpointBillType.EMBF:
                    return "Equipment Job Cost";
                case ViewpointBillType.PRTB:
                    return "Time Entry";
                case ViewpointBillType.ARCM:
                    return "Customer";
                case ViewpointBillType.PMSM:
                    return "Submittal";
                // Every bill type not listed above gets this name, so unlike the other two methods
                // this one never throws.
                default:
                    return "Purchase Order";
            }
        }

        /// <summary>
        /// The import template of a table that is imported through IM; other tables throw. The
        /// material use template is made without a mutator, which only its insert strings need.
        /// </summary>
        public static IVPImportTemplate GetImportTemplateFromBillType(ViewpointBillType billType)
        {
            switch (billType)
            {
                case ViewpointBillType.APUI:
                    return new APUITemplate();
                case ViewpointBillType.APUL:
                    return new APULTemplate();
                case ViewpointBillType.ARBH:
                    return new ARBHTemplate();
                case ViewpointBillType.ARBL:
                    return new ARBLTemplate();
                // JCCB is the table that GetViewpointBillingType gives for MaterialUsage.
                case ViewpointBillType.JCCB:
                    return new JCCBTemplate(null);
                case ViewpointBillType.EMBF:
                    return new EMBFTemplate();
                case ViewpointBillType.PRTB:
                    return new PRTBTemplate();
                // No tracking type maps to PMSM in GetViewpointBillingType, so only a caller that
                // names this table directly reaches this case.
                case ViewpointBillType.PMSM:
                    return new PMSMTemplate();
                // ARCM has a friendly name but no template, so it ends up here and throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(billType), billType, "No import template for this record type.");
            }
        }
    }
}
