/*
 * Builds an XML request element named JobModRq from a JobRequest, filling it with the job's fields
 * and its child line collections. GetPartialRequest writes a random requestID, the job's
 * ObjectRef, Name and ShortName, adds each optional field only when it holds a value, and then
 * calls the collection loaders in a fixed order: bid items, paygroups, lien wavers, phases,
 * contacts. Each loader turns its lists into Add, Mod and, for some, Del child elements, and hands
 * the field work to a per-line helper shared by Add and Mod. The only state shared across calls is
 * a static Random, read under a lock, that supplies request IDs.
 */
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models;
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
    /// <summary>
    /// Holds no per-request state: every call builds a fresh element, and the only static member is
    /// the Random behind requestID.
    /// </summary>
    public static class JobModRq
    {
        /// <summary>
        /// Returns a new, unattached element; job must be non-null, as it is dereferenced at once.
        /// Name and ShortName are written unconditionally, while later fields are skipped when they
        /// are unset. A null reference or nullable counts as unset, and so does 0 for the plain
        /// numeric refs and JobStatus.
        /// </summary>
        public static XElement GetPartialRequest(JobRequest job)
        {
            var el = new XElement("JobModRq");
            // Any non-negative int from Random.Next, from 0 up to int.MaxValue minus 1, so two
            // requests can carry the same ID.
            el.AddNewAttribute("requestID", RandomInt());
            // This first ObjectRef carries JobId and identifies the job being modified;
            // objectRefEl is reused below for each reference wrapper once this one is complete.
            var objectRefEl = el.AddNewElement("ObjectRef");
            objectRefEl.AddNewElement("ObjectID", job.JobId);
            el.AddNewElement("Name", job.Name);
            el.AddNewElement("ShortName", job.ShortName);

            // ClientRef is nullable and tested with HasValue, so a ClientRef of 0 is still
            // written. The references further down are tested against 0 instead.
            if (job.ClientRef.HasValue)
            {
                objectRefEl = el.AddNewElement("ClientRef");
                objectRefEl.AddNewElement("ObjectID", job.ClientRef);
            }
            if (job.Addr1 != null)
                el.AddNewElement("Addr1", job.Addr1);
            if (job.Addr2 != null)
                el.AddNewElement("Addr2", job.Addr2);
            if (job.City != null)
                el.AddNewElement("City", job.City);
            if (job.State != null)
                el.AddNewElement("State", job.State);
            if (job.PostalCode != null)
                el.AddNewElement("PostalCode", job.PostalCode);
            // For these references 0 means not set. An ArchitectRef of 0 produces no ArchitectRef
            // element at all, so 0 cannot be sent as a real value.
            if (job.ArchitectRef != 0)
            {
                objectRefEl = el.AddNewElement("ArchitectRef");
                objectRefEl.AddNewElement("ObjectID", job.ArchitectRef);
            }
            if (job.LenderRef != 0)
            {
                objectRefEl = el.AddNewElement("LenderRef");
                objectRefEl.AddNewElement("ObjectID", job.LenderRef);
            }
            if (job.SupervisorRef != 0)
            {
                objectRefEl = el.AddNewElement("SupervisorRef");
                objectRefEl.AddNewElement("ObjectID", job.SupervisorRef);
            }
            if (job.SalespersonRef != 0)
            {
                objectRefEl = el.AddNewElement("SalespersonRef");
                objectRefEl.AddNewElement("ObjectID", job.SalespersonRef);
            }
            if (job.EstimatorRef != 0)
            {
                objectRefEl = el.AddNewElement("EstimatorRef");
                objectRefEl.AddNewElement("ObjectID", job.EstimatorRef);
            }
            if (job.UserDefined1 != null)
                el.AddNewElement("UserDefined1", job.UserDefined1);
            if (job.UserDefined2 != null)
                el.AddNewElement("UserDefined2", job.UserDefined2);
            if (job.LocalPayrollTaxDistrictRef != 0)
            {
                objectRefEl = el.AddNewElement("LocalPayrollTaxDistrictRef");
                objectRefEl.AddNewElement("ObjectID", job.LocalPayrollTaxDistrictRef);
            }
            if (job.SalesTaxDistrictRef != 0)
            {
                objectRefEl = el.AddNewElement("SalesTaxDistrictRef");
                objectRefEl.AddNewElement("ObjectID", job.SalesTaxDistrictRef);
            }
            if (job.AccountRef != 0)
            {
                objectRefEl = el.AddNewElement("AccountRef");
                objectRefEl.AddNewElement("ObjectID", job.AccountRef);
            }
            if (job.DepartmentRef != 0)
            {
                objectRefEl = el.AddNewElement("DepartmentRef");
                objectRefEl.AddNewElement("ObjectID", job.DepartmentRef);
            }
            if (job.DiscountTerms != null)
                el.AddNewElement("DiscountTerms", job.DiscountTerms);
            if (job.DueTerms != null)
                el.AddNewElement("DueTerms", job.DueTerms);
            // Nullable numbers are tested with HasValue, not against zero. A DiscountRate of 0 is
            // still written as a DiscountRate element containing 0, while null leaves the element
            // out.
            if (job.DiscountRate.HasValue)
                el.AddNewElement("DiscountRate", job.DiscountRate);
            if (job.FinanceRate.HasValue)
                el.AddNewElement("FinanceRate", job.FinanceRate);
            if (job.RetainRate.HasValue)
                el.AddNewElement("RetainRate", job.RetainRate);
            if (job.ContractAmount.HasValue)
                el.AddNewElement("ContractAmount", job.ContractAmount);
            // Date fields are only checked against null, so any non-null value is passed as is to
            // AddNewElement for formatting.
            if (job.BidOpenDate != null)
                el.AddNewElement("BidOpenDate", job.BidOpenDate);
            if (job.PlansReceivedDate != null)
                el.AddNewElement("PlansReceivedDate", job.PlansReceivedDate);
            if (job.BidCompletedDate != null)
                el.AddNewElement("BidCompletedDate", job.BidCompletedDate);
            if (job.ContractDate != null)
                el.AddNewElement("ContractDate", job.ContractDate);
            if (job.PrelienDate != null)
                el.AddNewElement("PrelienDate", job.PrelienDate);
            if (job.StartDate != null)
                el.AddNewElement("StartDate", job.StartDate);
            if (job.EndDate != null)
                el.AddNewElement("EndDate", job.EndDate);
            if (job.LienFiledDate != null)
                el.AddNewElement("LienFiledDate", job.LienFiledDate);
            if (job.LienReleasedDate != null)
                el.AddNewElement("LienReleasedDate", job.LienReleasedDate);
            if (job.JobTypeRef != 0)
            {
                objectRefEl = el.AddNewElement("JobTypeRef");
                objectRefEl.AddNewElement("ObjectID", job.JobTypeRef);
            }
            // Unlike the nullable numbers above, a JobStatus of 0 is treated as unset and produces
            // no element.
            if (job.JobStatus != 0)
                el.AddNewElement("JobStatus", job.JobStatus);
            // Nullable booleans become 1 or 0: true is written as 1, false as 0, and null writes
            // nothing.
            if (job.WIPPosting.HasValue)
                el.AddNewElement("WIPPosting", job.WIPPosting.Value ? 1 : 0);
            if (job.Certified.HasValue)
                el.AddNewElement("Certified", job.Certified.Value ? 1 : 0);
            if (job.ContractNumber != null)
                el.AddNewElement("ContractNumber", job.ContractNumber);
            if (job.PurchaseOrderNumber != null)
                el.AddNewElement("PurchaseOrderNumber", job.PurchaseOrderNumber);
            if (job.ImageFile != null)
                el.AddNewElement("ImageFile", job.ImageFile);
            if (job.MaterialCostType != null)
                el.AddNewElement("MaterialCostType", job.MaterialCostType);
            if (job.LaborCostType != null)
                el.AddNewElement("LaborCostType", job.LaborCostType);
            if (job.EquipmentCostType != null)
                el.AddNewElement("EquipmentCostType", job.EquipmentCostType);
            if (job.SubcontractCostType != null)
                el.AddNewElement("SubcontractCostType", job.SubcontractCostType);
            if (job.OtherCostType != null)
                el.AddNewElement("OtherCostType", job.OtherCostType);
            if (job.UserDefined6CostType != null)
                el.AddNewElement("UserDefined6CostType", job.UserDefined6CostType);
            if (job.UserDefined7CostType != null)
                el.AddNewElement("UserDefined7CostType", job.UserDefined7CostType);
            if (job.UserDefined8CostType != null)
                el.AddNewElement("UserDefined8CostType", job.UserDefined8CostType);
            if (job.UserDefined9CostType != null)
                el.AddNewElement("UserDefined9CostType", job.UserDefined9CostType);
            if (job.Memo != null)
                el.AddNewElement("Memo", job.Memo);
            if (job.ExportData != null)
                el.AddNewElement("ExportData", job.ExportData);
            if (job.ColorScheme != null)
                el.AddNewElement("ColorScheme", job.ColorScheme);
            if (job.LotPremiumAmount.HasValue)
                el.AddNewElement("LotPremiumAmount", job.LotPremiumAmount);
            if (job.EstSalesPriceAmount.HasValue)
                el.AddNewElement("EstSalesPriceAmount", job.EstSalesPriceAmount);
            if (job.ActualSalesPriceAmount.HasValue)
                el.AddNewElement("ActualSalesPriceAmount", job.ActualSalesPriceAmount);
            if (job.EstClosingDate != null)
                el.AddNewElement("EstClosingDate", job.EstClosingDate);
            if (job.ActualClosingDate != null)
                el.AddNewElement("ActualClosingDate", job.ActualClosingDate);
            if (job.LotNumber != null)
                el.AddNewElement("LotNumber", job.LotNumber);
            if (job.ModelName != null)
                el.AddNewElement("ModelName", job.ModelName);
            if (job.SquareFeet.HasValue)
                el.AddNewElement("SquareFeet", job.SquareFeet);
            // The child elements are appended after all scalar fields, in the order of these
            // calls. The resulting XML lists every bid item element before any paygroup element,
            // and so on, so reordering these calls changes the document's sequence.
            LoadBidItems(job, el);
            LoadJobPaygroups(job, el);
            LoadLienWavers(job, el);
            LoadPhases(job, el);
            LoadContacts(job, el);

            return el;
        }

        /// <summary>
        /// Each list is enumerated directly, so all three must be non-null; an empty list adds
        /// nothing. Adds carry only the contact fields, mods add an ObjectRef with the LineID of
        /// the line to change, and deletes carry that LineID alone.
        /// </summary>
        private static void LoadContacts(JobRequest job, XElement element)
        {
            foreach (var jobContact in job.JobContactsAdd)
            {
                var jobContactAddEl = new XElement("JobContactAdd");
                // The child is attached before it is filled; since XElement is a reference, fields
                // added afterwards still appear under the parent.
                element.Add(jobContactAddEl);
                LoadContact(jobContact, jobContactAddEl);
            }

            foreach (var jobContact in job.JobContactsChange)
            {
                var jobContactModEl = new XElement("JobContactMod");
                element.Add(jobContactModEl);
                var objectRefEl = jobContactModEl.AddNewElement("ObjectRef");
                // The LineID goes inside an ObjectRef that is written before the contact fields,
                // so it comes first in each JobContactMod.
                objectRefEl.AddNewElement("LineID", jobContact.LineID);
                LoadContact(jobContact, jobContactModEl);
            }

            foreach (var jobContact in job.JobContactsDel)
            {
                var jobContactDelEl = new XElement("JobContactDel");
                element.Add(jobContactDelEl);
                var objectRefEl = jobContactDelEl.AddNewElement("ObjectRef");
                objectRefEl.AddNewElement("LineID", jobContact.LineID);
            }
        }

        /// <summary>
        /// Shared by the add and mod paths, and every field here is optional. A mod element
        /// therefore carries only the fields set on the JobContact, plus the LineID written by the
        /// caller.
        /// </summary>
        private static void LoadContact(JobRequest.JobContact jobContact, XElement itemElement)
        {
            if (jobContact.ContactName != null)
                itemElement.AddNewElement("ContactName", jobContact.ContactName);
            if (jobContact.JobTitle != null)
                itemElement.AddNewElement("JobTitle", jobContact.JobTitle);
            if (jobContact.Phone != null)
                itemElement.AddNewElement("Phone", jobContact.Phone);
            if (jobContact.Extension != null)
                itemElement.AddNewElement("Extension", jobContact.Extension);
            if (jobContact.Email != null)
                itemElement.AddNewElement("Email", jobContact.Email);
            if (jobContact.Mobile != null)
                itemElement.AddNewElement("Mobile", jobContact.Mobile);
            if (jobContact.Fax != null)
                itemElement.AddNewElement("Fax", jobContact.Fax);
            if (jobContact.OtherPhone != null)
                itemElement.AddNewElement("OtherPhone", jobContact.OtherPhone);
            if (jobContact.OtherDesc != null)
                itemElement.AddNewElement("OtherDesc", jobContact.OtherDesc);
            if (jobContact.Memo != null)
                itemElement.AddNewElement("Memo", jobContact.Memo);
        }

        /// <summary>
        /// Phases have only add and mod lists, with no delete loop. Both lists go through
        /// LoadPhase, which writes the ObjectRef itself, so a PhaseAdd also carries a PhaseID.
        /// </summary>
        private static void LoadPhases(JobRequest job, XElement element)
        {
            foreach (var phase in job.PhasesAdd)
            {
                var phaseAddEl = new XElement("PhaseAdd");
                element.Add(phaseAddEl);
                LoadPhase(phase, phaseAddEl);
            }

            foreach (var phase in job.PhasesChange)
            {
                var phaseModEl = new XElement("PhaseMod");
                element.Add(phaseModEl);
                LoadPhase(phase, phaseModEl);
            }
        }

        private static void LoadPhase(JobRequest.Phase phase, XElement itemElement)
        {
            // PhaseID identifies the phase in both PhaseAdd and PhaseMod, since this helper serves
            // both.
            var objectRefEl = itemElement.AddNewElement("ObjectRef");
            objectRefEl.AddNewElement("PhaseID", phase.PhaseID);
            // Desc is written unconditionally, while every field after it is skipped when null or
            // without a value.
            itemElement.AddNewElement("Desc", phase.Desc);
            if (phase.BillingAmount.HasValue)
                itemElement.AddNewElement("BillingAmount", phase.BillingAmount);
            if (phase.RetentionRate.HasValue)
                itemElement.AddNewElement("RetentionRate", phase.RetentionRate);
            if (phase.Model != null)
                itemElement.AddNewElement("Model", phase.Model);
            if (phase.Unit != null)
                itemElement.AddNewElement("Unit", phase.Unit);
            if (phase.Quantity.HasValue)
                itemElement.AddNewElement("Quantity", phase.Quantity);
            if (phase.Memo != null)
                itemElement.AddNewElement("Memo", phase.Memo);
        }

        /// <summary>
        /// Same three-list pattern as the contacts: adds have no ObjectRef, mods get one with the
        /// LineID before the fields, and deletes carry only the LineID. Each list must be non-null.
        /// </summary>
        private static void LoadLienWavers(JobRequest job, XElement element)
        {
            foreach (var lienWaver in job.LienWaversAdd)
            {
                var lienWaverAddEl = new XElement("LienWaverAdd");
                element.Add(lienWaverAddEl);
                LoadLienWaver(lienWaver, lienWaverAddEl);
            }

            foreach (var lienWaver in job.LienWaversChange)
            {
                var lienWaverModEl = new XElement("LienWaverMod");
                element.Add(lienWaverModEl);
                var objectRefEl = lienWaverModEl.AddNewElement("ObjectRef");
                objectRefEl.AddNewElement("LineID", lienWaver.LineID);
                LoadLienWaver(lienWaver, lienWaverModEl);
            }

            foreach (var lienWaver in job.LienWaversDel)
            {
                var lienWaverDelEl = new XElement("LienWaverDel");
                element.Add(lienWaverDelEl);
                var objectRefEl = lienWaverDelEl.AddNewElement("ObjectRef");
                objectRefEl.AddNewElement("LineID", lienWaver.LineID);
            }
        }

        /// <summary>
        /// PrelienNumber and VendorRef are always written, so every LienWaverAdd or LienWaverMod
        /// has them. SecondaryVendorRef is nullable and only written when it has a value, including
        /// a value of 0.
        /// </summary>
        private static void LoadLienWaver(JobRequest.LienWaver lienWaver, XElement itemElement)
        {
            itemElement.AddNewElement("PrelienNumber", lienWaver.PrelienNumber);
            var objectRefEl = itemElement.AddNewElement("VendorRef");
            objectRefEl.AddNewElement("ObjectID", lienWaver.VendorRef);
            if (lienWaver.SecondaryVendorRef.HasValue)
            {
                objectRefEl = itemElement.AddNewElement("SecondaryVendorRef");
                objectRefEl.AddNewElement("ObjectID", lienWaver.SecondaryVendorRef);
            }
            // Received, JointCheck, LienRights and FinalWaiver are written when non-null and left
            // out otherwise.
            if (lienWaver.Received != null)
                itemElement.AddNewElement("Received", lienWaver.Received);
            if (lienWaver.DateReceived != null)
                itemElement.AddNewElement("DateReceived", lienWaver.DateReceived);
            if (lienWaver.BeginningDate != null)
                itemElement.AddNewElement("BeginningDate", lienWaver.BeginningDate);
            if (lienWaver.EndingDate != null)
                itemElement.AddNewElement("EndingDate", lienWaver.EndingDate);
            if (lienWaver.LienRights != null)
                itemElement.AddNewElement("LienRights", lienWaver.LienRights);
            if (lienWaver.JointCheck != null)
                itemElement.AddNewElement("JointCheck", lienWaver.JointCheck);
            if (lienWaver.FinalWaiver != null)
                itemElement.AddNewElement("FinalWaiver", lienWaver.FinalWaiver);
            if (lienWaver.CompletedDate != null)
                itemElement.AddNewElement("CompletedDate", lienWaver.CompletedDate);
            if (lienWaver.UserDefined1 != null)
                itemElement.AddNewElement("UserDefined1", lienWaver.UserDefined1);
            if (lienWaver.Memo != null)
                itemElement.AddNewElement("Memo", lienWaver.Memo);
        }

        /// <summary>
        /// Paygroup lines are identified by PositionID rather than LineID. The mod loop adds no
        /// ObjectRef of its own because LoadJobPaygroup writes one, and deletes write the
        /// PositionID ObjectRef directly.
        /// </summary>
        private static void LoadJobPaygroups(JobRequest job, XElement element)
        {
            foreach (var jobPaygroup in job.JobPaygroupsAdd)
            {
                var jobPaygroupAddEl = new XElement("JobPaygroupAdd");
                element.Add(jobPaygroupAddEl);
                LoadJobPaygroup(jobPaygroup, jobPaygroupAddEl);
            }

            foreach (var jobPaygroup in job.JobPaygroupsChange)
            {
                var jobPaygroupModEl = new XElement("JobPaygroupMod");
                element.Add(jobPaygroupModEl);
                LoadJobPaygroup(jobPaygroup, jobPaygroupModEl);
            }

            foreach (var jobPaygroup in job.JobPaygroupsDel)
            {
                var jobPaygroupDelEl = new XElement("JobPaygroupDel");
                element.Add(jobPaygroupDelEl);
                var objectRefEl = jobPaygroupDelEl.AddNewElement("ObjectRef");
                objectRefEl.AddNewElement("PositionID", jobPaygroup.PositionID);
            }
        }

        /// <summary>
        /// Every add or mod element gets an ObjectRef with PositionID followed by PaygroupID, and
        /// PieceRate only when it has a value.
        /// </summary>
        private static void LoadJobPaygroup(JobRequest.JobPaygroup jobPaygroup, XElement itemElement)
        {
            var objectRefEl = itemElement.AddNewElement("ObjectRef");
            objectRefEl.AddNewElement("PositionID", jobPaygroup.PositionID);
            itemElement.AddNewElement("PaygroupID", jobPaygroup.PaygroupID);
            if (jobPaygroup.PieceRate.HasValue)
                itemElement.AddNewElement("PieceRate", jobPaygroup.PieceRate);
        }

        /// <summary>
        /// Bid items have only add and mod lists; both lists are enumerated directly and must be
        /// non-null.
        /// </summary>
        private static void LoadBidItems(JobRequest job, XElement element)
        {
            foreach (var bidItem in job.BidItemsAdd)
            {
                var bidItemAddEl = new XElement("BidItemAdd");
                element.Add(bidItemAddEl);
                LoadBidItem(bidItem, bidItemAddEl);
            }

            foreach (var bidItem in job.BidItemsChange)
            {
                var bidItemModEl = new XElement("BidItemMod");
                element.Add(bidItemModEl);
                LoadBidItem(bidItem, bidItemModEl);
            }
        }

        /// <summary>
        /// ItemID is always written inside an ObjectRef, so a BidItemAdd also names its item this
        /// way.
        /// </summary>
        private static void LoadBidItem(JobRequest.BidItem bidItem, XElement itemElement)
        {
            var objectRefEl = itemElement.AddNewElement("ObjectRef");
            objectRefEl.AddNewElement("ItemID", bidItem.ItemID);
            if (bidItem.ItemCode != null)
                itemElement.AddNewElement("ItemCode", bidItem.ItemCode);
            if (bidItem.Desc != null)
                itemElement.AddNewElement("Desc", bidItem.Desc);
            if (bidItem.Unit != null)
                itemElement.AddNewElement("Unit", bidItem.Unit);
            if (bidItem.Quantity.HasValue)
                itemElement.AddNewElement("Quantity", bidItem.Quantity);
            // Type is written unconditionally, between Quantity and OverheadRate, whatever its
            // value.
            itemElement.AddNewElement("Type", bidItem.Type);
            if (bidItem.OverheadRate.HasValue)
                itemElement.AddNewElement("OverheadRate", bidItem.OverheadRate);
            if (bidItem.ProfitRate.HasValue)
                itemElement.AddNewElement("ProfitRate", bidItem.ProfitRate);
            if (bidItem.Memo != null)
                itemElement.AddNewElement("Memo", bidItem.Memo);
        }

        /// <summary>
        /// One instance serves the whole class for its lifetime. System.Random instance methods are
        /// not safe for concurrent use, so every read goes through the lock in RandomInt.
        /// </summary>
        private static readonly Random SharedRandom = new Random();

        /// <summary>
        /// Serializes access to the shared generator, so concurrent request builds cannot call Next
        /// on it at the same time. The value returned lies in the range 0 to int.MaxValue minus 1.
        /// </summary>
        private static int RandomInt()
        {
            // One shared Random is seeded once, so calls made close together continue its
            // sequence instead of returning the same number.
            lock (SharedRandom)
            {
                return SharedRandom.Next();
            }
        }
    }
}
