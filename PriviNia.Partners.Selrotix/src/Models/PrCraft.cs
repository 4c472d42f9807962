/*
 * Holds one payroll craft row from bPRCM, with its description, mailing address, effective date,
 * report type, vendor links, overtime settings and pension data. QueryString returns SQL selecting
 * those columns under aliases spelled like the properties, filtered to the companies listed in the
 * Companies parameter.
 */
using System;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models {
    public class PrCraft : ViewpointBaseWithCompany {
        public string Craft { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// EffectiveDate and VendorGroup are non-nullable. Vendor, OTSched, TradeSeq and
        /// MaxRegHrsPerWeek are nullable, so only they can carry an empty column as null.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public string ReportType { get; set; }
        public int VendorGroup { get; set; }
        public int? Vendor { get; set; }
        public int? OTSched { get; set; }
        public string Notes { get; set; }
        public int? TradeSeq { get; set; }
        public string UniqueAttchId { get; set; }
        public string HolidayOT { get; set; }
        public decimal? MaxRegHrsPerWeek { get; set; }
        public string Country { get; set; }
        public string PensionNumber { get; set; }
        public decimal SuperWeeklyMin { get; set; }

        /// <summary>
        /// Company and KeyId come from PRCo and KeyID, and UniqueAttchID is cast to nvarchar(max)
        /// to reach the string UniqueAttchId property. A listed company with no bPRCM rows
        /// contributes nothing to the result.
        /// </summary>
        public static string QueryString() {
            return @"SELECT
                         [PRCo] [Company]
                        ,[Craft] [Craft]
                        ,[Description] [Description]
                        ,[Address] [Address]
                        ,[City] [City]
                        ,[State] [State]
                        ,[Zip] [Zip]
                        ,[EffectiveDate] [EffectiveDate]
                        ,[ReportType] [ReportType] 
                        ,[VendorGroup] [VendorGroup]
                        ,[Vendor] [Vendor]
                        ,[OTSched] [OTSched]
                        ,[Notes] [Notes]
                        ,[TradeSeq] [TradeSeq]
                        ,CAST([UniqueAttchID] as nvarchar(max)) [UniqueAttchId]
                        ,[KeyID] [KeyId]
                        ,[HolidayOT] [HolidayOT]
                        ,[MaxRegHrsPerWeek] [MaxRegHrsPerWeek]
                        ,[Country] [Country]
                        ,[PensionNumber] [PensionNumber]
                        ,[SuperWeeklyMin] [SuperWeeklyMin]
                    FROM [bPRCM]
                    WHERE [PRCo] IN @Companies";
        }
    }
}
