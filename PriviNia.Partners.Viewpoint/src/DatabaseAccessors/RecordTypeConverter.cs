/*
 * Chains a tracked record type through to Viewpoint. A ConformedRecordType string is parsed to a
 * ConformedTrackingType, which is mapped to the ViewpointBillType it imports into. A bill type
 * then yields either the name shown in notifications or a new import template object. Only five
 * tracking types have a bill type, and the others throw. The template lookup covers seven bill
 * types and throws for the rest, while the name lookup never throws and falls back to a default
 * name.
 */
using System;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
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
            // ignoreCase is true, so "apinvoice" and "ApInvoice" both give ApInvoice; a null name
            // throws ArgumentNullException rather than being treated as unknown.
            return (ConformedTrackingType)Enum.Parse(typeof(ConformedTrackingType), conformedRecordType, true);
        }

        public static ViewpointBillType GetViewpointBillingType(ConformedTrackingType trackingType)
        {
            // Each tracking type maps to one bill type, for example MaterialUsage gives JCCB;
            // APUL, ARBL, APHB and ARCM are never returned from here.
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
                default:
                    // Any other value, including a number cast to the enum, throws here.
                    throw new ArgumentOutOfRangeException(nameof(trackingType), trackingType, null);
            }
        }

        public static string GetFriendlyRecordNameFromBillType(ViewpointBillType billType)
        {
            switch (billType)
            {
                case ViewpointBillType.APUI:
                case ViewpointBillType.APUL:
                case ViewpointBillType.APHB:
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
                // Every bill type not listed above lands here and is named "Purchase Order"
                // instead of being rejected.
                default:
                    return "Purchase Order";
            }
        }

        /// <summary>
        /// The import template of a table that is imported through IM; other tables throw.
        /// </summary>
        public static IVPImportTemplate GetImportTemplateFromBillType(ViewpointBillType billType)
        {
            // APHB and ARCM have notification names but no template, so they throw here; each call
            // returns a new template instance.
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
                case ViewpointBillType.JCCB:
                    return new JCCBTemplate();
                case ViewpointBillType.EMBF:
                    return new EMBFTemplate();
                case ViewpointBillType.PRTB:
                    return new PRTBTemplate();
                default:
                    throw new ArgumentOutOfRangeException(nameof(billType), billType, "No import template for this record type.");
            }
        }
    }
}
