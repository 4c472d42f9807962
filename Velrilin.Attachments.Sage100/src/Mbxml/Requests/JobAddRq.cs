/*
 * Builds the XML element for a job-add request from a JobRequest: a JobAddRq root with a random
 * requestID attribute, then the job's own fields, then one child element per bid item, paygroup,
 * lien waiver, phase and contact. The only state shared between calls is the static Random and its
 * lock, used to draw the requestID. The returned element is not wrapped or sent here, so the
 * caller must place it into whatever envelope it submits.
 */
using System.Xml.Linq;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
using System;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models;

    /// <summary>
    /// Static and stateless apart from the shared Random, so GetPartialRequest can be called from
    /// several threads at once; RandomInt's lock is what keeps those calls from touching the Random
    /// concurrently.
    /// </summary>
    public static class JobAddRq
    {
        /// <summary>
        /// Builds a new element tree on each call and never changes the JobRequest. It walks
        /// BidItems, JobPaygroups, LienWavers, Phases and JobContacts with foreach, so each of them
        /// must be non-null or the call throws NullReferenceException after the scalar fields are
        /// already built. An empty collection simply adds no children of that kind.
        /// </summary>
        public static XElement GetPartialRequest(JobRequest job)
        {
            var root = new XElement("JobAddRq");
            // The requestID comes from one System.Random shared by all calls and is not tracked
            // anywhere here.
            root.AddNewAttribute("requestID", RandomInt());
            // jobAddEle is the same element as root, and entity is the same object as job. The
            // scalar fields go through these aliases while the child lists use root and job
            // directly, but both write to one tree.
            var jobAddEle = root;
            var entity = job;
            // Each AddNewElement call appends in call order, so the element order in the output
            // follows the order of these statements exactly. Moving a line moves its element in
            // the request.
            jobAddEle.AddNewElement("ObjectRef").AddNewElement("ObjectID", entity.JobId);
            jobAddEle.AddNewElement("Name", entity.Name);
            jobAddEle.AddNewElement("ShortName", entity.ShortName);
            jobAddEle.AddNewElement("ClientRef").AddNewElement("ObjectID", entity.ClientRef);
            // Optional text fields are emitted only when non-null, so a null field produces no
            // element at all rather than an empty one. An empty string is still non-null and is
            // emitted.
            if (entity.Addr1 != null)
                jobAddEle.AddNewElement("Addr1", entity.Addr1);
            if (entity.Addr2 != null)
                jobAddEle.AddNewElement("Addr2", entity.Addr2);
            if (entity.City != null)
                jobAddEle.AddNewElement("City", entity.City);
            if (entity.State != null)
                jobAddEle.AddNewElement("State", entity.State);
            if (entity.PostalCode != null)
                jobAddEle.AddNewElement("PostalCode", entity.PostalCode);
            // The reference fields are written without any null or HasValue check. Each one is
            // always nested as <XRef><ObjectID>value</ObjectID></XRef>, so the wrapper element
            // appears in every request whatever the value holds.
            jobAddEle.AddNewElement("ArchitectRef").AddNewElement("ObjectID", entity.ArchitectRef);
            jobAddEle.AddNewElement("LenderRef").AddNewElement("ObjectID", entity.LenderRef);
            jobAddEle.AddNewElement("SupervisorRef").AddNewElement("ObjectID", entity.SupervisorRef);
            jobAddEle.AddNewElement("SalespersonRef").AddNewElement("ObjectID", entity.SalespersonRef);
            jobAddEle.AddNewElement("EstimatorRef").AddNewElement("ObjectID", entity.EstimatorRef);
            if (entity.UserDefined1 != null)
                jobAddEle.AddNewElement("UserDefined1", entity.UserDefined1);
            if (entity.UserDefined2 != null)
                jobAddEle.AddNewElement("UserDefined2", entity.UserDefined2);
            jobAddEle.AddNewElement("LocalPayrollTaxDistrictRef").AddNewElement("ObjectID", entity.LocalPayrollTaxDistrictRef);
            jobAddEle.AddNewElement("SalesTaxDistrictRef").AddNewElement("ObjectID", entity.SalesTaxDistrictRef);
            jobAddEle.AddNewElement("AccountRef").AddNewElement("ObjectID", entity.AccountRef);
            jobAddEle.AddNewElement("DepartmentRef").AddNewElement("ObjectID", entity.DepartmentRef);
            if (entity.DiscountTerms != null)
                jobAddEle.AddNewElement("DiscountTerms", entity.DiscountTerms);
            if (entity.DueTerms != null)
                jobAddEle.AddNewElement("DueTerms", entity.DueTerms);
            // Nullable numeric fields are tested with HasValue rather than against null. The
            // nullable itself, not .Value, is passed on, and it is non-null whenever this branch
            // runs.
            if (entity.DiscountRate.HasValue)
                jobAddEle.AddNewElement("DiscountRate", entity.DiscountRate);
            if (entity.FinanceRate.HasValue)
                jobAddEle.AddNewElement("FinanceRate", entity.FinanceRate);
            if (entity.RetainRate.HasValue)
                jobAddEle.AddNewElement("RetainRate", entity.RetainRate);
            if (entity.ContractAmount.HasValue)
                jobAddEle.AddNewElement("ContractAmount", entity.ContractAmount);
            if (entity.BidOpenDate != null)
                jobAddEle.AddNewElement("BidOpenDate", entity.BidOpenDate);
            if (entity.PlansReceivedDate != null)
                jobAddEle.AddNewElement("PlansReceivedDate", entity.PlansReceivedDate);
            if (entity.BidCompletedDate != null)
                jobAddEle.AddNewElement("BidCompletedDate", entity.BidCompletedDate);
            if (entity.ContractDate != null)
                jobAddEle.AddNewElement("ContractDate", entity.ContractDate);
            if (entity.PrelienDate != null)
                jobAddEle.AddNewElement("PrelienDate", entity.PrelienDate);
            if (entity.StartDate != null)
                jobAddEle.AddNewElement("StartDate", entity.StartDate);
            if (entity.EndDate != null)
                jobAddEle.AddNewElement("EndDate", entity.EndDate);
            if (entity.LienFiledDate != null)
                jobAddEle.AddNewElement("LienFiledDate", entity.LienFiledDate);
            if (entity.LienReleasedDate != null)
                jobAddEle.AddNewElement("LienReleasedDate", entity.LienReleasedDate);
            jobAddEle.AddNewElement("JobTypeRef").AddNewElement("ObjectID", entity.JobTypeRef);
            // JobStatus is written unconditionally, just like the Ref elements, and it sits
            // between JobTypeRef and WIPPosting in the output.
            jobAddEle.AddNewElement("JobStatus", entity.JobStatus);
            // Flags are written as integers, not as true/false: WIPPosting = true gives
            // <WIPPosting>1</WIPPosting>, false gives 0, and null omits the element. Certified
            // below follows the same mapping.
            if (entity.WIPPosting.HasValue)
                jobAddEle.AddNewElement("WIPPosting", entity.WIPPosting.Value ? 1 : 0);
            if (entity.Certified.HasValue)
                jobAddEle.AddNewElement("Certified", entity.Certified.Value ? 1 : 0);
            if (entity.ContractNumber != null)
                jobAddEle.AddNewElement("ContractNumber", entity.ContractNumber);
            if (entity.PurchaseOrderNumber != null)
                jobAddEle.AddNewElement("PurchaseOrderNumber", entity.PurchaseOrderNumber);
            if (entity.ImageFile != null)
                jobAddEle.AddNewElement("ImageFile", entity.ImageFile);
            if (entity.MaterialCostType != null)
                jobAddEle.AddNewElement("MaterialCostType", entity.MaterialCostType);
            if (entity.LaborCostType != null)
                jobAddEle.AddNewElement("LaborCostType", entity.LaborCostType);
            if (entity.EquipmentCostType != null)
                jobAddEle.AddNewElement("EquipmentCostType", entity.EquipmentCostType);
            if (entity.SubcontractCostType != null)
                jobAddEle.AddNewElement("SubcontractCostType", entity.SubcontractCostType);
            if (entity.OtherCostType != null)
                jobAddEle.AddNewElement("OtherCostType", entity.OtherCostType);
            if (entity.UserDefined6CostType != null)
                jobAddEle.AddNewElement("UserDefined6CostType", entity.UserDefined6CostType);
            if (entity.UserDefined7CostType != null)
                jobAddEle.AddNewElement("UserDefined7CostType", entity.UserDefined7CostType);
            if (entity.UserDefined8CostType != null)
                jobAddEle.AddNewElement("UserDefined8CostType", entity.UserDefined8CostType);
            if (entity.UserDefined9CostType != null)
                jobAddEle.AddNewElement("UserDefined9CostType", entity.UserDefined9CostType);
            if (entity.Memo != null)
                jobAddEle.AddNewElement("Memo", entity.Memo);
            if (entity.ExportData != null)
                jobAddEle.AddNewElement("ExportData", entity.ExportData);
            if (entity.ColorScheme != null)
                jobAddEle.AddNewElement("ColorScheme", entity.ColorScheme);
            if (entity.LotPremiumAmount.HasValue)
                jobAddEle.AddNewElement("LotPremiumAmount", entity.LotPremiumAmount);
            if (entity.EstSalesPriceAmount.HasValue)
                jobAddEle.AddNewElement("EstSalesPriceAmount", entity.EstSalesPriceAmount);
            if (entity.ActualSalesPriceAmount.HasValue)
                jobAddEle.AddNewElement("ActualSalesPriceAmount", entity.ActualSalesPriceAmount);
            if (entity.EstClosingDate != null)
                jobAddEle.AddNewElement("EstClosingDate", entity.EstClosingDate);
            if (entity.ActualClosingDate != null)
                jobAddEle.AddNewElement("ActualClosingDate", entity.ActualClosingDate);
            if (entity.LotNumber != null)
                jobAddEle.AddNewElement("LotNumber", entity.LotNumber);
            if (entity.ModelName != null)
                jobAddEle.AddNewElement("ModelName", entity.ModelName);
            if (entity.SquareFeet.HasValue)
                jobAddEle.AddNewElement("SquareFeet", entity.SquareFeet);
            // The child lists are appended only after every scalar field, grouped by kind: all
            // BidItemAdd elements, then all JobPaygroupAdd, LienWaverAdd, PhaseAdd and finally
            // JobContactAdd. Within each group, items keep the order their collection enumerates
            // them in.
            foreach (var bidItem in job.BidItems)
            {
                var bidItemEle = new XElement("BidItemAdd");
                // The child element is attached to root before it is filled. This is fine because
                // XElement children are held by reference, so values added afterwards still land
                // inside the request.
                root.Add(bidItemEle);
                var item = bidItem;
                // Each bid item always gets an ObjectRef holding ItemID. Type is also always
                // written, while the other item fields appear only when set.
                bidItemEle.AddNewElement("ObjectRef").AddNewElement("ItemID", item.ItemID);
                if (item.ItemCode != null)
                    bidItemEle.AddNewElement("ItemCode", item.ItemCode);
                if (item.Desc != null)
                    bidItemEle.AddNewElement("Desc", item.Desc);
                if (item.Unit != null)
                    bidItemEle.AddNewElement("Unit", item.Unit);
                if (item.Quantity.HasValue)
                    bidItemEle.AddNewElement("Quantity", item.Quantity);
                bidItemEle.AddNewElement("Type", item.Type);
                if (item.OverheadRate.HasValue)
                    bidItemEle.AddNewElement("OverheadRate", item.OverheadRate);
                if (item.ProfitRate.HasValue)
                    bidItemEle.AddNewElement("ProfitRate", item.ProfitRate);
                if (item.Memo != null)
                    bidItemEle.AddNewElement("Memo", item.Memo);
            }
            // A paygroup always carries its PositionID reference and PaygroupID. PieceRate appears
            // only when it has a value, so a paygroup with no rate yields exactly two children.
            foreach (var paygroup in job.JobPaygroups)
            {
                var jobPayEle = new XElement("JobPaygroupAdd");
                root.Add(jobPayEle);
                var group = paygroup;
                // Paygroups identify themselves with PositionID inside ObjectRef, not ObjectID,
                // unlike the job-level references above.
                jobPayEle.AddNewElement("ObjectRef").AddNewElement("PositionID", group.PositionID);
                jobPayEle.AddNewElement("PaygroupID", group.PaygroupID);
                if (group.PieceRate.HasValue)
                    jobPayEle.AddNewElement("PieceRate", group.PieceRate);
            }
            // Lien waivers have no ObjectRef. Each one starts with PrelienNumber and a VendorRef,
            // both written unconditionally.
            foreach (var lw in job.LienWavers)
            {
                var lwEle = new XElement("LienWaverAdd");
                root.Add(lwEle);
                var waiver = lw;
                lwEle.AddNewElement("PrelienNumber", waiver.PrelienNumber);
                lwEle.AddNewElement("VendorRef").AddNewElement("ObjectID", waiver.VendorRef);
                // SecondaryVendorRef is the only reference in this builder that is optional. When
                // it has no value, the whole SecondaryVendorRef wrapper is left out rather than
                // written empty.
                if (waiver.SecondaryVendorRef.HasValue)
                    lwEle.AddNewElement("SecondaryVendorRef").AddNewElement("ObjectID", waiver.SecondaryVendorRef);
                // Received, JointCheck, FinalWaiver and the other waiver fields are tested against
                // null, so they are reference or nullable values. As with the flags above, an
                // unset one is simply omitted.
                if (waiver.Received != null)
                    lwEle.AddNewElement("Received", waiver.Received);
                if (waiver.DateReceived != null)
                    lwEle.AddNewElement("DateReceived", waiver.DateReceived);
                if (waiver.BeginningDate != null)
                    lwEle.AddNewElement("BeginningDate", waiver.BeginningDate);
                if (waiver.EndingDate != null)
                    lwEle.AddNewElement("EndingDate", waiver.EndingDate);
                if (waiver.LienRights != null)
                    lwEle.AddNewElement("LienRights", waiver.LienRights);
                if (waiver.JointCheck != null)
                    lwEle.AddNewElement("JointCheck", waiver.JointCheck);
                if (waiver.FinalWaiver != null)
                    lwEle.AddNewElement("FinalWaiver", waiver.FinalWaiver);
                if (waiver.CompletedDate != null)
                    lwEle.AddNewElement("CompletedDate", waiver.CompletedDate);
                if (waiver.UserDefined1 != null)
                    lwEle.AddNewElement("UserDefined1", waiver.UserDefined1);
                if (waiver.Memo != null)
                    lwEle.AddNewElement("Memo", waiver.Memo);
            }
            // Each phase always writes its PhaseID reference and Desc, even when Desc is null. The
            // remaining phase fields are optional.
            foreach (var phase in job.Phases)
            {
                var phaseEle = new XElement("PhaseAdd");
                root.Add(phaseEle);
                var jobPhase = phase;
                phaseEle.AddNewElement("ObjectRef").AddNewElement("PhaseID", jobPhase.PhaseID);
                phaseEle.AddNewElement("Desc", jobPhase.Desc);
                if (jobPhase.BillingAmount.HasValue)
                    phaseEle.AddNewElement("BillingAmount", jobPhase.BillingAmount);
                if (jobPhase.RetentionRate.HasValue)
                    phaseEle.AddNewElement("RetentionRate", jobPhase.RetentionRate);
                if (jobPhase.Model != null)
                    phaseEle.AddNewElement("Model", jobPhase.Model);
                if (jobPhase.Unit != null)
                    phaseEle.AddNewElement("Unit", jobPhase.Unit);
                if (jobPhase.Quantity.HasValue)
                    phaseEle.AddNewElement("Quantity", jobPhase.Quantity);
                if (jobPhase.Memo != null)
                    phaseEle.AddNewElement("Memo", jobPhase.Memo);
            }
            // Contacts have no required field and no ObjectRef. A contact whose fields are all
            // null still adds an empty <JobContactAdd/> element.
            foreach (var jc in job.JobContacts)
            {
                var jobContactEle = new XElement("JobContactAdd");
                root.Add(jobContactEle);
                if (jc.ContactName != null)
                    jobContactEle.AddNewElement("ContactName", jc.ContactName);
                if (jc.JobTitle != null)
                    jobContactEle.AddNewElement("JobTitle", jc.JobTitle);
                if (jc.Phone != null)
                    jobContactEle.AddNewElement("Phone", jc.Phone);
                if (jc.Extension != null)
                    jobContactEle.AddNewElement("Extension", jc.Extension);
                if (jc.Email != null)
                    jobContactEle.AddNewElement("Email", jc.Email);
                if (jc.Mobile != null)
                    jobContactEle.AddNewElement("Mobile", jc.Mobile);
                if (jc.Fax != null)
                    jobContactEle.AddNewElement("Fax", jc.Fax);
                if (jc.OtherPhone != null)
                    jobContactEle.AddNewElement("OtherPhone", jc.OtherPhone);
                if (jc.OtherDesc != null)
                    jobContactEle.AddNewElement("OtherDesc", jc.OtherDesc);
                if (jc.Memo != null)
                    jobContactEle.AddNewElement("Memo", jc.Memo);
            }
            // The caller gets back the same root the fields were added to, with every child list
            // already nested inside it.
            return root;
        }
        
        /// <summary>
        /// One Random is created per process and reused for all calls. Drawing requestIDs from a
        /// single generator avoids the repeated values that several Random instances created close
        /// together in time can produce.
        /// </summary>
        private static readonly Random SharedRandom = new Random();
        /// <summary>
        /// A dedicated lock object guards SharedRandom. System.Random is not thread-safe, and
        /// concurrent Next calls can corrupt its internal state.
        /// </summary>
        private static readonly object SharedRandomLock = new object();

        /// <summary>
        /// Returns the next value from the shared generator while holding the lock, so each request
        /// built on any thread draws its own number in turn.
        /// </summary>
        private static int RandomInt()
        {
            lock (SharedRandomLock)
            {
                // Random.Next() with no arguments returns a non-negative value from 0 up to
                // 2147483646 (int.MaxValue excluded). Two requests can therefore still receive the
                // same requestID.
                return SharedRandom.Next();
            }
        }
    }
}
