/*
 * Selects lgrbal rows for one ledger account and one posting year within a period range, ordered
 * by recnum. Each column is aliased to a name such as Id or Balance, which Dapper matches to
 * LedgerBalance properties by name.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using System.Collections.Generic;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public class GetLedgerBalancesInPeriodRange : IQuery<IEnumerable<LedgerBalance>>
    {
        private int LedgerRecNum { get; }
        private int PostingYear { get; }
        private int StartPeriod { get; }
        private int EndPeriod { get; }

        public GetLedgerBalancesInPeriodRange(int ledgerRecordNumber, int postingYear, int startPeriod, int endPeriod)
        {
            LedgerRecNum = ledgerRecordNumber;
            PostingYear = postingYear;
            StartPeriod = startPeriod;
            EndPeriod = endPeriod;
        }

        public SqlQuery<IEnumerable<LedgerBalance>> GetQuery()
        {
            // The four ints are written straight into the SQL text and no Parameters are set, so
            // Dapper runs this query with null parameters. Both bounds are inclusive: a start of 3
            // and an end of 5 return periods 3, 4 and 5, and a start above the end returns
            // nothing.
            return new SqlQuery<IEnumerable<LedgerBalance>>($@"Select lg.[_idnum] Id, lg.[_idref] LedgerReference, lg.[lgract] LedgerAccount,
                    lg.[recnum] RecordNumber, lg.[postyr] PostYear, lg.[actprd] Period, lg.[balnce] Balance FROM lgrbal lg WHERE (lg.[lgract] = {LedgerRecNum}) 
                    AND (lg.[postyr] = {PostingYear})
                    AND (lg.[actprd] >= {StartPeriod})
                    AND (lg.[actprd] <= {EndPeriod})
                    ORDER BY lg.[recnum]");
        }

    }
}
