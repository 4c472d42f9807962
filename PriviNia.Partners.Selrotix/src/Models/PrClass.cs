/*
 * Holds one payroll craft-class row from bPRCC, which pairs a craft with a class code and carries
 * its description, cap limits, rates and wage percent. QueryString returns the SQL that selects
 * those columns under property-named aliases, limited to the companies in the Companies parameter.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models {
    public class PrClass : ViewpointBaseWithCompany {
        public string Craft { get; set; }
        public string Class { get; set; }
        public string Description { get; set; }
        public string EEOClass { get; set; }
        /// <summary>
        /// Old and new values for the cap limit, basic hourly rate and fringe benefit rate are
        /// separate columns. The class does not compare them or choose between them.
        /// </summary>
        public decimal OldCapLimit { get; set; }
        public decimal NewCapLimit { get; set; }
        public string Notes { get; set; }
        public string UniqueAttchId { get; set; }
        public string WghtAvgOt { get; set; }
        public decimal SuperWeeklyMin { get; set; }
        public string CalcMethod { get; set; }
        public decimal OldBasicHourlyRate { get; set; }
        public decimal NewBasicHourlyRate { get; set; }
        public decimal OldFringeBenefitRate { get; set; }
        public decimal NewFringeBenefitRate { get; set; }
        /// <summary>
        /// WagePct is the only nullable number here, so an empty column arrives as null instead of
        /// zero.
        /// </summary>
        public decimal? WagePct { get; set; }

        /// <summary>
        /// PRCo is renamed to Company and KeyID to KeyId, and neither name is declared here.
        /// UniqueAttchID is cast to nvarchar(max) so it arrives as text for the string property.
        /// The WghtAvgOT column is aliased WghtAvgOt to match its property's spelling.
        /// </summary>
        public static string QueryString() {
            return @"SELECT
                       [PRCo] [Company]
                      ,[Craft] [Craft]
                      ,[Class] [Class]
                      ,[Description] [Description]
                      ,[EEOClass] [EEOClass]
                      ,[OldCapLimit] [OldCapLimit]
                      ,[NewCapLimit] [NewCapLimit]
                      ,[Notes] [Notes]
                      ,CAST([UniqueAttchID] as nvarchar(max)) [UniqueAttchId]
                      ,[WghtAvgOT] [WghtAvgOt]
                      ,[KeyID] KeyId
                      ,[SuperWeeklyMin] [SuperWeeklyMin]
                      ,[CalcMethod] [CalcMethod]
                      ,[OldBasicHourlyRate] [OldBasicHourlyRate]
                      ,[NewBasicHourlyRate] [NewBasicHourlyRate]
                      ,[OldFringeBenefitRate] [OldFringeBenefitRate]
                      ,[NewFringeBenefitRate] [NewFringeBenefitRate]
                      ,[WagePct] [WagePct]
                     FROM [bPRCC]
                     WHERE [PRCo] IN @Companies";
        }
    }
}
