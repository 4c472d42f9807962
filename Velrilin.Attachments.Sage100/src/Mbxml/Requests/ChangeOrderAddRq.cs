/*
 * Builds the XML request element for adding a change order from a ChangeOrder model.
 * GetPartialRequest creates the root, stamps it with a random requestID, and appends the header
 * fields in a fixed order. It writes some fields unconditionally and adds the others only when
 * they are non-null or have a value. It then passes the same root to four helpers, which append
 * the repeated budget, attachment, routing and prime detail groups in that order. The only shared
 * state is the static random generator, which a lock guards.
 */
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.pm._2.Models;

using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
    public static class ChangeOrderAddRq
    {        
        /// <summary>
        /// Child elements come out in the order these calls run, so moving a statement moves its
        /// element in the resulting XML.
        /// </summary>
        public static XElement GetPartialRequest(ChangeOrder changeOrder)
        {
            XElement element = new XElement("ChangeOrderAddRq");

            // Random.Next yields a value from 0 up to but excluding int.MaxValue. Nothing checks
            // for uniqueness, so two requests can carry the same requestID.
            element.AddNewAttribute("requestID", RandomInt());

            // ChangeOrderNumber, JobRef, PhaseRef, Desc and PrimeChangeStatus are added without a
            // null check, so their elements are written even when the model leaves them unset.
            element.AddNewElement("ChangeOrderNumber", changeOrder.ChangeOrderNumber);
            if (changeOrder.ChangeOrderDate is not null) { element.AddNewElement("ChangeOrderDate", changeOrder.ChangeOrderDate); }
            // AddNewElement returns the child it creates, so the chained call nests ObjectID
            // inside JobRef rather than adding it to the root.
            element.AddNewElement("JobRef").AddNewElement("ObjectID", changeOrder.JobRef);
            element.AddNewElement("PhaseRef").AddNewElement("ObjectID", changeOrder.PhaseRef);
            element.AddNewElement("Desc", changeOrder.Desc);
            if (changeOrder.Reason is not null) { element.AddNewElement("Reason", changeOrder.Reason); }
            if (changeOrder.UserDefined1 is not null) { element.AddNewElement("UserDefined1", changeOrder.UserDefined1); }
            if (changeOrder.UserDefined2 is not null) { element.AddNewElement("UserDefined2", changeOrder.UserDefined2); }
            if (changeOrder.PurchaseOrderNumber is not null) { element.AddNewElement("PurchaseOrderNumber", changeOrder.PurchaseOrderNumber); }
            if (changeOrder.SubmittedDate is not null) { element.AddNewElement("SubmittedDate", changeOrder.SubmittedDate); }
            if (changeOrder.ApprovedDate is not null) { element.AddNewElement("ApprovedDate", changeOrder.ApprovedDate); }
            if (changeOrder.InvoiceDate is not null) { element.AddNewElement("InvoiceDate", changeOrder.InvoiceDate); }
            // Nullable value types are tested with HasValue and reference types with a null check.
            // For example, a null DelayRequestedDays produces no DelayRequestedDays element at
            // all, rather than an empty one.
            if (changeOrder.DelayRequestedDays.HasValue) { element.AddNewElement("DelayRequestedDays", changeOrder.DelayRequestedDays); }
            if (changeOrder.DelayApprovedDays.HasValue) { element.AddNewElement("DelayApprovedDays", changeOrder.DelayApprovedDays); }
            // Unlike JobRef and PhaseRef, this optional reference skips both the wrapper and its
            // ObjectID when unset.
            if (changeOrder.ChangeOrderTypeRef.HasValue) { element.AddNewElement("ChangeOrderTypeRef").AddNewElement("ObjectID", changeOrder.ChangeOrderTypeRef); }
            element.AddNewElement("PrimeChangeStatus", changeOrder.PrimeChangeStatus);
            if (changeOrder.SubmitTo is not null) { element.AddNewElement("SubmitTo", changeOrder.SubmitTo); }
            if (changeOrder.EmployeeRef.HasValue) { element.AddNewElement("EmployeeRef").AddNewElement("ObjectID", changeOrder.EmployeeRef); }
            if (changeOrder.Scope is not null) { element.AddNewElement("Scope", changeOrder.Scope); }
            if (changeOrder.InHotList.HasValue) { element.AddNewElement("InHotList", changeOrder.InHotList); }
            if (changeOrder.LockEdit.HasValue) { element.AddNewElement("LockEdit", changeOrder.LockEdit); }
            if (changeOrder.IsUpgradeOrder.HasValue) { element.AddNewElement("IsUpgradeOrder", changeOrder.IsUpgradeOrder); }
            if (changeOrder.Memo is not null) { element.AddNewElement("Memo", changeOrder.Memo); }

            // Each helper appends after the header fields, so every detail group follows Memo. The
            // groups come out as budget, attachment, routing, then prime, matching the call order
            // here.
            GetBudgetNodes(changeOrder, element);
            GetAttachmentNodes(changeOrder, element);
            GetRoutingNodes(changeOrder, element);
            GetPrimeNodes(changeOrder, element);

            return element;
        }

        /// <summary>
        /// Appends one BudgetSubChangeDetailAdd element per item. A null or empty collection adds
        /// nothing. Hours, Units and Amount are written under BudgetChange-prefixed element names.
        /// For example, Hours of 8 with Amount null yields a BudgetChangeHours element and no
        /// BudgetChangeAmount element.
        /// </summary>
        private static void GetBudgetNodes(ChangeOrder changeOrder, XElement element)
        {
            if (changeOrder.BudgetSubChangeDetailAdd is not null)
            {
                foreach (var entity in changeOrder.BudgetSubChangeDetailAdd)
                {
                    var budgetNode = element.AddNewElement("BudgetSubChangeDetailAdd");

                    budgetNode.AddNewElement("Desc", entity.Desc);
                    if (entity.Hours.HasValue) { budgetNode.AddNewElement("BudgetChangeHours", entity.Hours); }
                    if (entity.Units.HasValue) { budgetNode.AddNewElement("BudgetChangeUnits", entity.Units); }
                    if (entity.Amount.HasValue) { budgetNode.AddNewElement("BudgetChangeAmount", entity.Amount); }
                    if (entity.VendorRef.HasValue) { budgetNode.AddNewElement("VendorRef").AddNewElement("ObjectID", entity.VendorRef); }
                    if (entity.SubcontractRef.HasValue) { budgetNode.AddNewElement("SubcontractRef").AddNewElement("ObjectID", entity.SubcontractRef); }
                    if (entity.SubcontractLine.HasValue) { budgetNode.AddNewElement("SubcontractLine", entity.SubcontractLine); }
                    if (entity.SubcontractOrderNumber is not null) { budgetNode.AddNewElement("SubcontractOrderNumber", entity.SubcontractOrderNumber); }
                    if (entity.Status.HasValue) { budgetNode.AddNewElement("Status", entity.Status); }
                    if (entity.ApprovedDate is not null) { budgetNode.AddNewElement("ApprovedDate", entity.ApprovedDate); }
                    // The cost code and cost type references are written for every budget line,
                    // whether or not they are set.
                    budgetNode.AddNewElement("CostCodeRef").AddNewElement("ObjectID", entity.CostCodeRef);
                    budgetNode.AddNewElement("CostTypeRef").AddNewElement("ObjectID", entity.CostTypeRef);
                    if (entity.UserDefined1 is not null) { budgetNode.AddNewElement("UserDefined1", entity.UserDefined1); }
                    if (entity.Memo is not null) { budgetNode.AddNewElement("Memo", entity.Memo); }
                }
            }
        }

        /// <summary>
        /// Appends one ChangeOrderAttachmentLineAdd per item, writing FilePath as
        /// AttachmentFilePath. Both fields are optional, so an item with neither set still produces
        /// an empty line element.
        /// </summary>
        private static void GetAttachmentNodes(ChangeOrder changeOrder, XElement element)
        {
            if (changeOrder.ChangeOrderAttachmentLineAdd is not null)
            {
                foreach (var entity in changeOrder.ChangeOrderAttachmentLineAdd)
                {
                    var attachmentNode = element.AddNewElement("ChangeOrderAttachmentLineAdd");

                    if (entity.FilePath is not null) { attachmentNode.AddNewElement("AttachmentFilePath", entity.FilePath); }
                    if (entity.Description is not null) { attachmentNode.AddNewElement("Description", entity.Description); }
                }
            }
        }

        /// <summary>
        /// Appends one ChangeOrderRoutingAdd per item. Every field inside is optional, so an item
        /// with all fields null still adds an empty routing element.
        /// </summary>
        private static void GetRoutingNodes(ChangeOrder changeOrder, XElement element)
        {
            if (changeOrder.ChangeOrderRoutingAdd is not null)
            {
                foreach (var entity in changeOrder.ChangeOrderRoutingAdd)
                {
                    var routingNode = element.AddNewElement("ChangeOrderRoutingAdd");

                    if (entity.RoutedTo is not null) { routingNode.AddNewElement("RoutedTo", entity.RoutedTo); }
                    if (entity.Description is not null) { routingNode.AddNewElement("Description", entity.Description); }
                    if (entity.DateSent is not null) { routingNode.AddNewElement("DateSent", entity.DateSent); }
                    if (entity.DateNeededBy is not null) { routingNode.AddNewElement("DateNeededBy", entity.DateNeededBy); }
                    if (entity.DateReturned is not null) { routingNode.AddNewElement("DateReturned", entity.DateReturned); }
                    if (entity.Notes is not null) { routingNode.AddNewElement("Notes", entity.Notes); }
                }
            }
        }

        /// <summary>
        /// Appends one PrimeChangeDetailAdd per item. Desc, CostCodeRef and CostTypeRef are written
        /// unconditionally, while the amounts and rates appear only when they have a value.
        /// </summary>
        private static void GetPrimeNodes(ChangeOrder changeOrder, XElement element)
        {
            if (changeOrder.PrimeChangeDetailAdd is not null)
            {
                foreach (var entity in changeOrder.PrimeChangeDetailAdd)
                {
                    var primeNode = element.AddNewElement("PrimeChangeDetailAdd");

                    primeNode.AddNewElement("Desc", entity.Desc);
                    if (entity.EstimatedAmount.HasValue) { primeNode.AddNewElement("EstimatedAmount", entity.EstimatedAmount); }
                    if (entity.OverheadRate.HasValue) { primeNode.AddNewElement("OverheadRate", entity.OverheadRate); }
                    if (entity.ProfitRate.HasValue) { primeNode.AddNewElement("ProfitRate", entity.ProfitRate); }
                    if (entity.RequestedAmount.HasValue) { primeNode.AddNewElement("RequestedAmount", entity.RequestedAmount); }
                    if (entity.ApprovedAmount.HasValue) { primeNode.AddNewElement("ApprovedAmount", entity.ApprovedAmount); }
                    primeNode.AddNewElement("CostCodeRef").AddNewElement("ObjectID", entity.CostCodeRef);
                    primeNode.AddNewElement("CostTypeRef").AddNewElement("ObjectID", entity.CostTypeRef);
                    if (entity.UserDefined1 is not null) { primeNode.AddNewElement("UserDefined1", entity.UserDefined1); }
                    if (entity.Memo is not null) { primeNode.AddNewElement("Memo", entity.Memo); }
                }
            }
        }

        /// <summary>
        /// System.Random instance methods are not thread-safe. The lock serializes calls so that
        /// concurrent requests cannot corrupt the shared generator's state.
        /// </summary>
        private static int RandomInt()
        {
            lock (SharedRandom)
            {
                return SharedRandom.Next();
            }
        }

        /// <summary>
        /// A single instance, created once for the type, serves every call. Successive requests
        /// therefore draw from one sequence instead of each constructing its own generator.
        /// </summary>
        private static readonly System.Random SharedRandom = new System.Random();
    }
}
