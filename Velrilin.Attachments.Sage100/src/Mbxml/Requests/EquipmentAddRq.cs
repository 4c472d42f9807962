/*
 * Builds one EquipmentAddRq XML element from an Equipment model and tags it with a requestID drawn
 * from a shared, lock-guarded Random instead of a counter. GetPartialRequest writes the equipment
 * ID, description, short name and status on every call, and writes each other field only when its
 * property is not null. Many properties are renamed on the way, for example PayDate becomes
 * NextDueDate and CostOfCapital becomes InvestedCapitalAmount, so a search by element name may not
 * find the property. Reference fields such as lender, accounts, department and type are written as
 * a Ref element followed by ObjectID.
 */
using Velrilin.Attachments.Sage100.em._2.Models;
using Velrilin.Attachments.Sage100.Extensions;
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
    /// <summary>
    /// Creates MBXML equipment add requests
    /// </summary>
    public static class EquipmentAddRq
    {
        /// <summary>
        /// Adds the equipment elements to the EquipmentAddRq
        /// </summary>
        /// <param name="equipment">the equipment to add to the request</param>
        /// <returns></returns>
        public static XElement GetPartialRequest(Equipment equipment)
        {

            XElement addEquipmentRequest = new XElement("EquipmentAddRq");
            // Unlike the daily payroll counter, these IDs follow no order from one request to the
            // next.
            addEquipmentRequest.AddNewAttribute("requestID", RandomInt());


            // EquipId, Description and ShortName have no null check, so these three calls run for
            // every equipment record.
            addEquipmentRequest
                .AddNewElement("ObjectRef")
                .AddNewElement("ObjectID", equipment.EquipId);
            addEquipmentRequest.AddNewElement("Desc", equipment.Description);
            addEquipmentRequest.AddNewElement("Name", equipment.ShortName);

            // Each optional field below is skipped only when it is null. Empty strings or zero
            // values still produce an element.
            if(equipment.SerialNum !=null)
                addEquipmentRequest.AddNewElement("SerialNumber", equipment.SerialNum);

            if (equipment.LicenseNum !=null)
                addEquipmentRequest.AddNewElement("LicenseNumber", equipment.LicenseNum);

            if (equipment.PucNum !=null)
                addEquipmentRequest.AddNewElement("PUCNumber", equipment.PucNum);

            // The loan fields are checked independently, so any subset of them can appear. For
            // example, a lender can be sent without a loan number.
            if (equipment.LoanNum !=null)
                addEquipmentRequest.AddNewElement("LoanNumber", equipment.LoanNum);

            if (equipment.Lender !=null)
                addEquipmentRequest
                    .AddNewElement("LenderRef")
                    .AddNewElement("ObjectID", equipment.Lender);
            

            if (equipment.Purchased !=null)
                addEquipmentRequest.AddNewElement("PurchasedDate", equipment.Purchased);

            // PayDate is sent as NextDueDate.
            if (equipment.PayDate !=null)
                addEquipmentRequest.AddNewElement("NextDueDate", equipment.PayDate);

            if (equipment.LoanType !=null)
                addEquipmentRequest.AddNewElement("LoanType", equipment.LoanType);

            if (equipment.InterestRate !=null)
                addEquipmentRequest.AddNewElement("LoanInterestRate", equipment.InterestRate);

            if (equipment.PaymentAmount !=null)
                addEquipmentRequest.AddNewElement("LoanPaymentAmount", equipment.PaymentAmount);

            // MonthlyDepreciation is an amount. The two expense properties that follow are account
            // IDs, sent under DepreciationAccountRef and InterestAccountRef.
            if (equipment.MonthlyDepreciation !=null)
                addEquipmentRequest.AddNewElement("MonthlyDepreciationAmount", equipment.MonthlyDepreciation);

            if (equipment.DepreciationExpense !=null)
                addEquipmentRequest
                    .AddNewElement("DepreciationAccountRef")
                    .AddNewElement("ObjectID", equipment.DepreciationExpense);

            if (equipment.InterestExpense !=null)
                addEquipmentRequest
                    .AddNewElement("InterestAccountRef")
                    .AddNewElement("ObjectID", equipment.InterestExpense);

            if (equipment.Department != null)
                addEquipmentRequest
                    .AddNewElement("DepartmentRef")
                    .AddNewElement("ObjectID", equipment.Department);

            // UserDef1 and UserDef2 map to UserDefined1 and UserDefined2.
            if (equipment.UserDef1 !=null)
                addEquipmentRequest.AddNewElement("UserDefined1", equipment.UserDef1);

            if (equipment.UserDef2 !=null)
                addEquipmentRequest.AddNewElement("UserDefined2", equipment.UserDef2);

            if (equipment.LastLocation !=null)
                addEquipmentRequest.AddNewElement("LastLocation", equipment.LastLocation);

            // Billing and cost rates come in operated, standby and idle pairs, and each member of
            // a pair is checked on its own.
            if (equipment.OperatedBill !=null)
                addEquipmentRequest.AddNewElement("OperatedBillingRate", equipment.OperatedBill);

            if (equipment.OperatedCost !=null)
                addEquipmentRequest.AddNewElement("OperatedCostRate", equipment.OperatedCost);

            if (equipment.StandbyBill !=null)
                addEquipmentRequest.AddNewElement("StandbyBillingRate", equipment.StandbyBill);

            if (equipment.StandbyCost !=null)
                addEquipmentRequest.AddNewElement("StandbyCostRate", equipment.StandbyCost);

            if (equipment.IdleBill !=null)
                addEquipmentRequest.AddNewElement("IdleBillingRate", equipment.IdleBill);

            if (equipment.IdleCost !=null)
                addEquipmentRequest.AddNewElement("IdleCostRate", equipment.IdleCost);

            // TotalHours and TotalMiles are written here. The acquisition totals are separate
            // elements near the end.
            if (equipment.TotalHours !=null)
                addEquipmentRequest.AddNewElement("TotalHours", equipment.TotalHours);

            if (equipment.TotalMiles !=null)
                addEquipmentRequest.AddNewElement("TotalMiles", equipment.TotalMiles);

            // Type is a reference, sent as an ObjectID under EquipmentTypeRef.
            if (equipment.Type != null)
                addEquipmentRequest
                    .AddNewElement("EquipmentTypeRef")
                    .AddNewElement("ObjectID", equipment.Type);

            // StartDate, EndDate, StartValue and EndingValue map to BeginningDate, EndingDate,
            // BeginningValueAmount and EndingValueAmount.
            if (equipment.StartDate !=null)
                addEquipmentRequest.AddNewElement("BeginningDate", equipment.StartDate);

            if (equipment.EndDate !=null)
                addEquipmentRequest.AddNewElement("EndingDate", equipment.EndDate);

            if (equipment.StartValue !=null)
                addEquipmentRequest.AddNewElement("BeginningValueAmount", equipment.StartValue);

            if (equipment.EndingValue !=null)
                addEquipmentRequest.AddNewElement("EndingValueAmount", equipment.EndingValue);

            // In the cost amounts that follow, Financing maps to LoanInterestAmount, CostOfCapital
            // maps to InvestedCapitalAmount, and Storage is written under the element name given
            // below.
            if (equipment.Insurance !=null)
                addEquipmentRequest.AddNewElement("InsuranceAmount", equipment.Insurance);

            if (equipment.Financing !=null)
                addEquipmentRequest.AddNewElement("LoanInterestAmount", equipment.Financing);

            if (equipment.TaxAndLicense !=null)
                addEquipmentRequest.AddNewElement("TaxLicenseFeesAmount", equipment.TaxAndLicense);

            if (equipment.Inspection !=null)
                addEquipmentRequest.AddNewElement("InspectionAmount", equipment.Inspection);

            if (equipment.Overhaul !=null)
                addEquipmentRequest.AddNewElement("OverhaulAmount", equipment.Overhaul);

            if (equipment.Storage !=null)
                addEquipmentRequest.AddNewElement("StorangeAmount", equipment.Storage);

            if (equipment.CostOfCapital !=null)
                addEquipmentRequest.AddNewElement("InvestedCapitalAmount", equipment.CostOfCapital);

            // Unit and EstimatedUse come before the per-unit operating costs. FuelAndOil, Tires
            // and Maintenance map to FuelUnitCostAmount, TiresUnitCostAmount and
            // MiscellaneousUnitCostAmount.
            if (equipment.Unit !=null)
                addEquipmentRequest.AddNewElement("Unit", equipment.Unit);

            if (equipment.EstimatedUse!=null)
                addEquipmentRequest.AddNewElement("EstimatedUse",equipment.EstimatedUse);

            if (equipment.FuelAndOil !=null)
                addEquipmentRequest.AddNewElement("FuelUnitCostAmount", equipment.FuelAndOil);

            if (equipment.Tires !=null)
                addEquipmentRequest.AddNewElement("TiresUnitCostAmount", equipment.Tires);

            if (equipment.Maintenance !=null)
                addEquipmentRequest.AddNewElement("MiscellaneousUnitCostAmount",equipment.Maintenance);

            // OtherOperated is sent as OtherAmount.
            if (equipment.OtherOperated !=null)
                addEquipmentRequest.AddNewElement("OtherAmount", equipment.OtherOperated);

            // LastPosted maps to LastPostedDate and Notes maps to Memo. ImageFile keeps its own
            // name.
            if (equipment.LastPosted !=null)
                addEquipmentRequest.AddNewElement("LastPostedDate", equipment.LastPosted);

            if (equipment.Notes !=null)
                addEquipmentRequest.AddNewElement("Memo", equipment.Notes);

            if (equipment.ImageFile !=null)
                addEquipmentRequest.AddNewElement("ImageFile", equipment.ImageFile);

            // The fluid change, minor repair and oil change amounts are optional, like the rest.
            if (equipment.FluidChange !=null)
                addEquipmentRequest.AddNewElement("FluidChangeAmount", equipment.FluidChange);

            if (equipment.MinorRepair !=null)
                addEquipmentRequest.AddNewElement("MinorRepairAmount",equipment.MinorRepair);

            if (equipment.OilChange !=null)
                addEquipmentRequest.AddNewElement("OilChangeAmount", equipment.OilChange);

            // MobilizationBillingAmount is sent under MobilizationBillingRate.
            if (equipment.MobilizationBillingAmount != null)
                addEquipmentRequest.AddNewElement("MobilizationBillingRate", equipment.MobilizationBillingAmount);

            // The daily, weekly and monthly billing rates each have operated, standby and idle
            // variants. That makes nine optional elements, each checked separately.
            if (equipment.DailyOperatedBilling != null)
                addEquipmentRequest.AddNewElement("DailyOperatedBillingRate", equipment.DailyOperatedBilling);

            if (equipment.DailyStandbyBilling != null)
                addEquipmentRequest.AddNewElement("DailyStandbyBillingRate", equipment.DailyStandbyBilling);

            if (equipment.DailyIdleBilling != null)
                addEquipmentRequest.AddNewElement("DailyIdleBillingRate", equipment.DailyIdleBilling);

            if (equipment.WeeklyOperatedBilling != null)
                addEquipmentRequest.AddNewElement("WeeklyOperatedBillingRate", equipment.WeeklyOperatedBilling);

            if (equipment.WeeklyStandbyBilling != null)
                addEquipmentRequest.AddNewElement("WeeklyStandbyBillingRate", equipment.WeeklyStandbyBilling);

            if (equipment.WeeklyIdleBilling != null)
                addEquipmentRequest.AddNewElement("WeeklyIdleBillingRate", equipment.WeeklyIdleBilling);

            if (equipment.MonthlyOperatedBilling != null)
                addEquipmentRequest.AddNewElement("MonthlyOperatedBillingRate", equipment.MonthlyOperatedBilling);

            if (equipment.MonthlyStandbyBilling != null)
                addEquipmentRequest.AddNewElement("MonthlyStandbyBillingRate", equipment.MonthlyStandbyBilling);

            if (equipment.MonthlyIdleBilling != null)
                addEquipmentRequest.AddNewElement("MonthlyIdleBillingRate", equipment.MonthlyIdleBilling);

            // Status has no null check, so EquipmentStatus is written for every record, between
            // the billing rates and the acquisition totals.
            addEquipmentRequest.AddNewElement("EquipmentStatus", equipment.Status);

            // OriginalHours and OriginalMiles become AcquisitionTotalHours and
            // AcquisitionTotalMiles. These are distinct from the TotalHours and TotalMiles written
            // above.
            if (equipment.OriginalHours != null)
                addEquipmentRequest.AddNewElement("AcquisitionTotalHours", equipment.OriginalHours);

            if (equipment.OriginalMiles != null)
                addEquipmentRequest.AddNewElement("AcquisitionTotalMiles", equipment.OriginalMiles);

            // Returns the element without submitting it.
            return addEquipmentRequest;            
        }

        /// <summary>
        /// Created once, when the class is first used, and reused by every RandomInt call.
        /// System.Random is not built for concurrent use, which is why the lock below is needed.
        /// </summary>
        private static readonly Random SharedRandom = new Random();
        /// <summary>
        /// A private object, so only RandomInt locks on it and no outside code can take the same
        /// lock.
        /// </summary>
        private static readonly object SharedRandomLock = new object();

        /// <summary>
        /// Generates a random int to be used at the request id
        /// </summary>
        /// <returns>a random int</returns>
        private static int RandomInt()
        {
            // One shared Random is seeded once, so calls made close together continue
            // the same sequence instead of repeating a number.
            lock (SharedRandomLock)
            {
                // Next() with no bounds returns 0 up to int.MaxValue - 1, that is, 0 to
                // 2147483646, so the requestID is never negative.
                return SharedRandom.Next();
            }
        }

    }


}
