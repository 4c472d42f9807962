/*
 * Holds named integer constants for invoice-entry line fields and three predicates that classify a
 * Form by the string in its LineType property. Each predicate reads that property through
 * null-conditional access, so a form without LineType, or with a null value, makes all three
 * return false.
 */
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries._Services
{
    public static class ARInvoiceEntryLines
    {
        public const int ARLine = 125;
        public const int ARTrans = 127;
        public const int ApplyMth = 130;
        public const int ApplyLine = 132;
        public const int ApplyTrans = 131;
        public const int TransType = 135;
        public const int Price = 139;
        public const int StdUM = 142;
        public const int LineType = 145;
        public const int NonStdPrice = 148;
        public const int ContractItem = 161;
        public const int Material = 162;
        public const int Description = 165;
        public const int TaxCode = 195;
        public const int ContractUnits = 205;
        public const int MatlUnits = 215;
        public const int MaterialUM = 220;
        public const int UnitPrice = 225;
        public const int TaxAmount = 275;
        public const int RetainagePercent = 295;

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "m" or "M " fails; since the three
        /// codes differ, at most one predicate is true for a form.
        /// </summary>
        public static bool LineTypeIsMaterial(Form form)
        {
            return form.GetProperty("LineType")?.Value?.ToString() == "M";
        }
        public static bool LineTypeIsContract(Form form)
        {
            return form.GetProperty("LineType")?.Value?.ToString() == "C";
        }
        public static bool LineTypeIsOther(Form form)
        {
            return form.GetProperty("LineType")?.Value?.ToString() == "O";
        }
    }
}
