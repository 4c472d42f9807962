/*
 * Fixed string codes for the Sage 300 partner system, grouped into interface, action and
 * data-object codes. Callers route requests by matching these exact lowercase values rather than
 * repeating literals.
 */
namespace Velrilin.SystemInterface.Sage300 {
    public static class SystemInterfaceConstants {
        public const string PartnerSystemCode = "sage300";

        public static class InterfaceCodes {
            public const string Ap = "ap";
            /// <summary>
            /// The double-underscore code equals the last segment of the __workflow namespace that
            /// holds the workflow item enums.
            /// </summary>
            public const string Workflow = "__workflow";
            public const string Jc = "jc";
        }

        public static class ActionCodes {
            public const string CreateAndPost = "create_and_post";
        }

        public static class DataObjectCodes {
            public const string InvoiceBatches = "invoice_batches";
            public const string ConcurExpenseState = "concur_expense_state";
            public const string Commitments = "commitment";
        }
    }    
}
