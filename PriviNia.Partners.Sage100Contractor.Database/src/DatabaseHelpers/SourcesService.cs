/*
 * Reads the source module rows through the gateway once, when the service is built, and wraps them
 * in a nested collection. Each property of that collection picks out one row by a fixed record
 * number. DatabaseService creates this service on first use and hands callers only the collection.
 * Each property runs a Single lookup over the stored sequence every time it is read, so no
 * property keeps its own cached result.
 */
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class SourcesService : ServiceBase
    {
        private IEnumerable<SourceModuleInfo> SourceModuleInfoes { get; set; }

        public SourcesService(DatabaseGateway dbGateway) : base(dbGateway)
        {
            // Db is already set here because the base constructor runs before this body, and
            // GetAll is called once per service instance.
            SourceModuleInfoes = Db.GetAll<SourceModuleInfo>();

            // The collection receives the same sequence instance the service holds, so both read
            // from the same rows.
            Sources = new SourcesCollection(SourceModuleInfoes);
        }

        /// <summary>
        /// Replacing this after construction changes what every named lookup below reads from.
        /// </summary>
        public SourcesCollection Sources { get; set; }

        public class SourcesCollection
        {
            private IEnumerable<SourceModuleInfo> Sources { get; set; }

            /// <summary>
            /// A null sequence is accepted here, but every property read would then throw from
            /// Single.
            /// </summary>
            public SourcesCollection(IEnumerable<SourceModuleInfo> sources)
            {
                Sources = sources;
            }



            /// <summary>
            /// Single throws InvalidOperationException when no row, or more than one row, has the
            /// given record number, so each property needs exactly one match; for example, reading
            /// GlCheck over data with two rows numbered 1 fails rather than picking one.
            /// </summary>
            public SourceModuleInfo GlCheck => Sources.Single(src => src.RecordNumber == 1);
            public SourceModuleInfo GlDeposit => Sources.Single(src => src.RecordNumber == 2);
            public SourceModuleInfo Journal => Sources.Single(src => src.RecordNumber == 3);
            public SourceModuleInfo RecTrans => Sources.Single(src => src.RecordNumber == 4);
            public SourceModuleInfo ArInvoice => Sources.Single(src => src.RecordNumber == 5);
            public SourceModuleInfo RecArInv => Sources.Single(src => src.RecordNumber == 6);
            public SourceModuleInfo ProgressBill => Sources.Single(src => src.RecordNumber == 7);
            public SourceModuleInfo UnitaryBill => Sources.Single(src => src.RecordNumber == 8);
            public SourceModuleInfo TmBilling => Sources.Single(src => src.RecordNumber == 9);
            public SourceModuleInfo CashReceipt => Sources.Single(src => src.RecordNumber == 10);
            public SourceModuleInfo ApInvoice => Sources.Single(src => src.RecordNumber == 11);
            public SourceModuleInfo RecApInv => Sources.Single(src => src.RecordNumber == 12);
            public SourceModuleInfo PoReceipt => Sources.Single(src => src.RecordNumber == 13);
            public SourceModuleInfo ApChecks => Sources.Single(src => src.RecordNumber == 14);
            public SourceModuleInfo Vouchers => Sources.Single(src => src.RecordNumber == 15);
            public SourceModuleInfo Payroll => Sources.Single(src => src.RecordNumber == 16);
            public SourceModuleInfo PayrollSum => Sources.Single(src => src.RecordNumber == 17);
            public SourceModuleInfo DailyPayroll => Sources.Single(src => src.RecordNumber == 18);
            public SourceModuleInfo EqpAlloc => Sources.Single(src => src.RecordNumber == 19);
            public SourceModuleInfo EqpPayment => Sources.Single(src => src.RecordNumber == 20);
            public SourceModuleInfo EqpDeprec => Sources.Single(src => src.RecordNumber == 21);
            public SourceModuleInfo SrInvoice => Sources.Single(src => src.RecordNumber == 22);
            public SourceModuleInfo Inventory => Sources.Single(src => src.RecordNumber == 23);
            public SourceModuleInfo InventoryAdj => Sources.Single(src => src.RecordNumber == 24);
            public SourceModuleInfo ApCreditCard => Sources.Single(src => src.RecordNumber == 25);
            public SourceModuleInfo CcReceipts => Sources.Single(src => src.RecordNumber == 26);
            public SourceModuleInfo RecApCc => Sources.Single(src => src.RecordNumber == 27);
            public SourceModuleInfo CcPayments => Sources.Single(src => src.RecordNumber == 28);
            public SourceModuleInfo ApAch => Sources.Single(src => src.RecordNumber == 29);
            public SourceModuleInfo ElecReceipt => Sources.Single(src => src.RecordNumber == 30);
            public SourceModuleInfo JobCost => Sources.Single(src => src.RecordNumber == 31);
            public SourceModuleInfo EqpCost => Sources.Single(src => src.RecordNumber == 32);
            /// <summary>
            /// The record numbers run from 1 to 33 with one property each, so a row with any other
            /// record number stays in the sequence, but no property returns it.
            /// </summary>
            public SourceModuleInfo EqpRev => Sources.Single(src => src.RecordNumber == 33);
        }
    }
}
