/*
 * Configures CsvHelper to write CommitmentCsv records as flat-file rows. The constructor registers
 * each mapped member with a NameIndex that rises from 1 to 132. Free-text members go through a
 * Trunc converter built with that member's character limit, and date members go through the
 * GetDateOnly converter. Members with neither converter are left to CsvHelper's default conversion
 * for their type. Both converters override only the writing direction, so the map shapes output
 * rather than parsing, and all configuration happens once when the map is constructed.
 */
using CsvHelper.Configuration;
using System;
using PriviNia.Core.Extensions;
using CsvHelper.TypeConversion;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile
{
    /// <summary>
    /// The whole configuration lives in the constructor; each truncated member gets its own Trunc
    /// instance because the limit is stored on that instance.
    /// </summary>
    public sealed class CommitmentCsvMap : ClassMap<CommitmentCsv>
    {
        public CommitmentCsvMap()
        {
            // RecordId has no converter, so it is written with the library default for its type;
            // from here NameIndex rises by one per member up to 132 at MasterComplianceApproval.
            Map(m => m.RecordId).NameIndex(1);
            // Trunc(12) passes the value's text to the Truncate extension with 12 as the limit
            // before CsvHelper's default formatting runs; a null value skips truncation.
            Map(m => m.CommitmentId).TypeConverter(new Trunc(12)).NameIndex(2);
            Map(m => m.CommitmentType).NameIndex(3);
            Map(m => m.Description).TypeConverter(new Trunc(30)).NameIndex(4);
            Map(m => m.VendorId).TypeConverter(new Trunc(10)).NameIndex(5);
            // TypeConverter<GetDateOnly> lets CsvHelper create the converter itself, which works
            // because GetDateOnly needs no constructor arguments, unlike Trunc, which needs its
            // limit passed in.
            Map(m => m.Date).TypeConverter<GetDateOnly>().NameIndex(6);
            Map(m => m.RetainagePercent).NameIndex(7);
            Map(m => m.CommittedToJc).NameIndex(8);
            Map(m => m.Closed).NameIndex(9);

            Map(m => m.Printed).NameIndex(10);
            // The to-address and ship-to blocks use the same limits: 30 for each address line, 15
            // for city, 4 for state and 10 for zip code.
            Map(m => m.ToAddress1).TypeConverter(new Trunc(30)).NameIndex(11);
            Map(m => m.ToAddress2).TypeConverter(new Trunc(30)).NameIndex(12);
            Map(m => m.ToCity).TypeConverter(new Trunc(15)).NameIndex(13);
            Map(m => m.ToState).TypeConverter(new Trunc(4)).NameIndex(14);

            Map(m => m.ToZipCode).TypeConverter(new Trunc(10)).NameIndex(15);
            Map(m => m.ShipToAddress1).TypeConverter(new Trunc(30)).NameIndex(16);
            Map(m => m.ShipToAddress2).TypeConverter(new Trunc(30)).NameIndex(17);
            Map(m => m.ShipToCity).TypeConverter(new Trunc(15)).NameIndex(18);
            Map(m => m.ShipToState).TypeConverter(new Trunc(4)).NameIndex(19);

            Map(m => m.ShipToZipCode).TypeConverter(new Trunc(10)).NameIndex(20);
            // OrderedBy, Terms, ShipVia, FreeOnBoard and MiscAlpa5 all share a cap of 15.
            Map(m => m.OrderedBy).TypeConverter(new Trunc(15)).NameIndex(21);
            Map(m => m.Terms).TypeConverter(new Trunc(15)).NameIndex(22);
            Map(m => m.ShipVia).TypeConverter(new Trunc(15)).NameIndex(23);
            Map(m => m.FreeOnBoard).TypeConverter(new Trunc(15)).NameIndex(24);

            Map(m => m.MiscAlpa5).TypeConverter(new Trunc(15)).NameIndex(25);
            // Date members such as this one go through GetDateOnly, so a missing value writes an
            // empty field and a set value writes month/day/year without leading zeros on month or
            // day.
            Map(m => m.DeliveryDate).TypeConverter<GetDateOnly>().NameIndex(26);
            Map(m => m.MiscDate2).TypeConverter<GetDateOnly>().NameIndex(27);
            Map(m => m.MiscDate3).TypeConverter<GetDateOnly>().NameIndex(28);
            // ScopeOfWork has the largest cap in the map, 1000, against 30 or less for every other
            // truncated member.
            Map(m => m.ScopeOfWork).TypeConverter(new Trunc(1000)).NameIndex(29);

            Map(m => m.StartupNotification).TypeConverter<GetDateOnly>().NameIndex(30);
            Map(m => m.ScheduledStart).TypeConverter<GetDateOnly>().NameIndex(31);
            Map(m => m.ActualStart).TypeConverter<GetDateOnly>().NameIndex(32);
            Map(m => m.SchedCompletion).TypeConverter<GetDateOnly>().NameIndex(33);
            Map(m => m.ActualCompletion).TypeConverter<GetDateOnly>().NameIndex(34);

            // Six blocks of ten members follow one pattern: WorkersComp, Auto, GenLiability,
            // Umbrella, Custom1 and Custom2. Each runs Required, company and policy capped at 25,
            // effective and expiration dates, Limit, Received, received date, ReceivedBy capped at
            // 20, then Override.
            Map(m => m.WorkersCompRequired).NameIndex(35);
            Map(m => m.WorkersCompCompany).TypeConverter(new Trunc(25)).NameIndex(36);
            Map(m => m.WorkersCompPolicy).TypeConverter(new Trunc(25)).NameIndex(37);
            Map(m => m.WorkersCompEffective).TypeConverter<GetDateOnly>().NameIndex(38);
            Map(m => m.WorkersCompExpiration).TypeConverter<GetDateOnly>().NameIndex(39);

            Map(m => m.WorkersCompLimit).NameIndex(40);
            Map(m => m.WorkersCompReceived).NameIndex(41);
            Map(m => m.WorkersCompReceivedDate).TypeConverter<GetDateOnly>().NameIndex(42);
            Map(m => m.WorkersCompReceivedBy).TypeConverter(new Trunc(20)).NameIndex(43);
            Map(m => m.WorkersCompOverride).NameIndex(44);

            // Auto repeats the workers' comp layout with every NameIndex shifted by ten, running
            // 45 to 54; inserting a member anywhere would shift every later index.
            Map(m => m.AutoRequired).NameIndex(45);
            Map(m => m.AutoCompany).TypeConverter(new Trunc(25)).NameIndex(46);
            Map(m => m.AutoPolicy).TypeConverter(new Trunc(25)).NameIndex(47);
            Map(m => m.AutoEffective).TypeConverter<GetDateOnly>().NameIndex(48);
            Map(m => m.AutoExpiration).TypeConverter<GetDateOnly>().NameIndex(49);

            Map(m => m.AutoLimit).NameIndex(50);
            Map(m => m.AutoReceived).NameIndex(51);
            Map(m => m.AutoReceivedDate).TypeConverter<GetDateOnly>().NameIndex(52);
            Map(m => m.AutoReceivedBy).TypeConverter(new Trunc(20)).NameIndex(53);
            Map(m => m.AutoOverride).NameIndex(54);

            Map(m => m.GenLiabilityRequired).NameIndex(55);

            Map(m => m.GenLiabilityCo).TypeConverter(new Trunc(25)).NameIndex(56);
            Map(m => m.GenLiabilityPolicy).TypeConverter(new Trunc(25)).NameIndex(57);
            Map(m => m.GenLiabilityEffective).TypeConverter<GetDateOnly>().NameIndex(58);
            Map(m => m.GenLiabilityExpiration).TypeConverter<GetDateOnly>().NameIndex(59);

            Map(m => m.GenLiabilityLimit).NameIndex(60);
            Map(m => m.GenLiabilityReceived).NameIndex(61);

            Map(m => m.GenLiabilityReceivedDate).TypeConverter<GetDateOnly>().NameIndex(62);
            Map(m => m.GenLiabilityReceivedBy).TypeConverter(new Trunc(20)).NameIndex(63);


            Map(m => m.GenLiabilityOverride).NameIndex(64);

            // Umbrella takes 65 to 74, and Custom1 and Custom2 start at 75 and 85, so the
            // insurance section ends at 94.
            Map(m => m.UmbrellaRequired).NameIndex(65);
            Map(m => m.UmbrellaCompany).TypeConverter(new Trunc(25)).NameIndex(66);
            Map(m => m.UmbrellaPolicy).TypeConverter(new Trunc(25)).NameIndex(67);

            Map(m => m.UmbrellaEffective).TypeConverter<GetDateOnly>().NameIndex(68);
            Map(m => m.UmbrellaExpiration).TypeConverter<GetDateOnly>().NameIndex(69);
            Map(m => m.UmbrellaLimit).NameIndex(70);
            Map(m => m.UmbrellaReceived).NameIndex(71);
            Map(m => m.UmbrellaReceivedDate).TypeConverter<GetDateOnly>().NameIndex(72);

            Map(m => m.UmbrellaReceivedBy).TypeConverter(new Trunc(20)).NameIndex(73);
            Map(m => m.UmbrellaOverride).NameIndex(74);

            Map(m => m.Custom1Required).NameIndex(75);
            Map(m => m.Custom1Company).TypeConverter(new Trunc(25)).NameIndex(76);
            Map(m => m.Custom1Policy).TypeConverter(new Trunc(25)).NameIndex(77);
            Map(m => m.Custom1Effective).TypeConverter<GetDateOnly>().NameIndex(78);
            Map(m => m.Custom1Expiration).TypeConverter<GetDateOnly>().NameIndex(79);

            Map(m => m.Custom1Limit).NameIndex(80);
            Map(m => m.Custom1Received).NameIndex(81);
            Map(m => m.Custom1ReceivedDate).TypeConverter<GetDateOnly>().NameIndex(82);
            Map(m => m.Custom1ReceivedBy).TypeConverter(new Trunc(20)).NameIndex(83);
            Map(m => m.Custom1Override).NameIndex(84);

            Map(m => m.Custom2Required).NameIndex(85);
            Map(m => m.Custom2Company).TypeConverter(new Trunc(25)).NameIndex(86);
            Map(m => m.Custom2Policy).TypeConverter(new Trunc(25)).NameIndex(87);
            Map(m => m.Custom2Effective).TypeConverter<GetDateOnly>().NameIndex(88);
            Map(m => m.Custom2Expiration).TypeConverter<GetDateOnly>().NameIndex(89);

            Map(m => m.Custom2Limit).NameIndex(90);
            Map(m => m.Custom2Received).NameIndex(91);
            Map(m => m.Custom2ReceivedDate).TypeConverter<GetDateOnly>().NameIndex(92);
            Map(m => m.Custom2ReceivedBy).TypeConverter(new Trunc(20)).NameIndex(93);
            Map(m => m.Custom2Override).NameIndex(94);

            // The approval section pairs names capped at 30 with due or signed dates formatted by
            // GetDateOnly; flags between them, such as VerbalApprovalReceived, take default
            // conversion.
            Map(m => m.YourVerbal).TypeConverter(new Trunc(30)).NameIndex(95);
            Map(m => m.YourIssuedBy).TypeConverter(new Trunc(30)).NameIndex(96);
            Map(m => m.YourSignedBy).TypeConverter(new Trunc(30)).NameIndex(97);
            Map(m => m.YourSignedOn).TypeConverter<GetDateOnly>().NameIndex(98);
            Map(m => m.VerbalApprovalRecDue).TypeConverter<GetDateOnly>().NameIndex(99);

            Map(m => m.VerbalApprovalReceived).NameIndex(100);
            Map(m => m.VendorVerbal).TypeConverter(new Trunc(30)).NameIndex(101);
            Map(m => m.VendorSignedBy).TypeConverter(new Trunc(30)).NameIndex(102);
            Map(m => m.VendorSignedOn).TypeConverter<GetDateOnly>().NameIndex(103);
            Map(m => m.ContractIssuedDue).TypeConverter<GetDateOnly>().NameIndex(104);

            Map(m => m.ContractIssued).NameIndex(105);
            Map(m => m.SignedContractRecDue).TypeConverter<GetDateOnly>().NameIndex(106);
            Map(m => m.SignedContractReceived).NameIndex(107);
            Map(m => m.InsuranceCertRecDue).TypeConverter<GetDateOnly>().NameIndex(108);
            Map(m => m.InsuranceCertificateRec).NameIndex(109);

            // Each MiscChecklist flag is followed by its due date, which gives four flag and date
            // pairs across indices 110 to 117.
            Map(m => m.MiscChecklist1).NameIndex(110);
            Map(m => m.MiscChecklist1Due).TypeConverter<GetDateOnly>().NameIndex(111);
            Map(m => m.MiscChecklist2).NameIndex(112);
            Map(m => m.MiscChecklist2Due).TypeConverter<GetDateOnly>().NameIndex(113);
            Map(m => m.MiscChecklist3).NameIndex(114);

            Map(m => m.MiscChecklist3Due).TypeConverter<GetDateOnly>().NameIndex(115);
            Map(m => m.MiscChecklist4).NameIndex(116);
            Map(m => m.MiscChecklist4Due).TypeConverter<GetDateOnly>().NameIndex(117);
            // The performance bond and payment bond blocks mirror each other: required flag, due
            // date, received flag, amount, then surety and contact capped at 30 and phone capped
            // at 13.
            Map(m => m.PerformanceBondReq).NameIndex(118);
            Map(m => m.PerformBondRecDue).TypeConverter<GetDateOnly>().NameIndex(119);

            Map(m => m.PerformanceBondRec).NameIndex(120);
            Map(m => m.PerformanceBondAmt).NameIndex(121);
            Map(m => m.PerformanceBondSurety).TypeConverter(new Trunc(30)).NameIndex(122);
            Map(m => m.PerformBondContact).TypeConverter(new Trunc(30)).NameIndex(123);
            Map(m => m.PerformBondPhone).TypeConverter(new Trunc(13)).NameIndex(124);

            Map(m => m.PaymentBondRequired).NameIndex(125);
            Map(m => m.PaymentBondRecDue).TypeConverter<GetDateOnly>().NameIndex(126);
            Map(m => m.PaymentBondReceived).NameIndex(127);
            Map(m => m.PaymentBondAmount).NameIndex(128);
            Map(m => m.PaymentBondSurety).TypeConverter(new Trunc(30)).NameIndex(129);

            Map(m => m.PaymentBondContact).TypeConverter(new Trunc(30)).NameIndex(130);
            Map(m => m.PaymentBondPhone).TypeConverter(new Trunc(13)).NameIndex(131);

            // MasterComplianceApproval closes the map at NameIndex 132 with default conversion; a
            // new member would take the next index and, if it holds text or a date, the matching
            // converter.
            Map(m => m.MasterComplianceApproval).NameIndex(132);
        }

        static string GetDateOnly(DateTime? nullableDateTime)
        {
            if (!nullableDateTime.HasValue)
                return null;
            return nullableDateTime.Value.ToString("yyyy-MM-dd");
        }
        static string Trunc(string value, int length)
        {
            return value.Truncate(length);
        }
    }
}
