using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.pm._2.Models;
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
    public static class ChangeOrderModRq
	{
		public static XElement GetPartialRequest(ChangeOrder changeOrder)
		{
			// The header children are added in a fixed order, and only that order is produced.
			// Optional values that are null are left out entirely rather than written as empty
			// elements, so a left-out field is not sent in the update.
			XElement modificationRequest = new XElement("ChangeOrderModRq");

			//A numerical value that gets resent with the partialResponse for the request. This could be a serial number.
			modificationRequest.AddNewAttribute("requestID", RandomInt());

			//This is the GUID tied to the change order that will be modified.
			modificationRequest.AddNewElement("ObjectRef").AddNewElement("ObjectID", changeOrder.ChangeOrderId);
						
			//The ChangeOrderNumber can be updated for a given ChangeOrder.
			modificationRequest.AddNewElement("ChangeOrderNumber", changeOrder.ChangeOrderNumber);

			//The ChangeOrderDate can be updated for a given Change OrderDate. Corresponds to "BG-Date Change Order(k)" textbox.
			if (changeOrder.ChangeOrderDate != null)
			{
				modificationRequest.AddNewElement("ChangeOrderDate", changeOrder.ChangeOrderDate);
			}

			//A 35 character Required field containing the description for the ChangeOrder.
			modificationRequest.AddNewElement("Desc", changeOrder.Desc);

			//The reason for change. Corresponds to "Pr-Reason" textbox.
			if (changeOrder.Reason != null)
			{
				modificationRequest.AddNewElement("Reason", changeOrder.Reason);
			}

			//The UserDefined1 field can be updated for a given ChangeOrder. Corresponds to "BG-Construction Work Directive/Field Order (ref #)" textbox.
			if (changeOrder.UserDefined1 != null)
			{
				modificationRequest.AddNewElement("UserDefined1", changeOrder.UserDefined1);
			}

			//The UserDefined2 field can be updated for a given ChangeOrder. Corresponds to "BG-Bilateral Change Order/Amendment (ref #)" textbox.
			if (changeOrder.UserDefined2 != null)
			{
				modificationRequest.AddNewElement("UserDefined2", changeOrder.UserDefined2);
			}

			//The Change Order ID for POing the Subcontractor if "Awarded" is checked. Corresponds to "BG-PO#" textbox.
			if (changeOrder.PurchaseOrderNumber != null)
			{
				modificationRequest.AddNewElement("PurchaseOrderNumber", changeOrder.PurchaseOrderNumber);
			}

			//Date the change must be submitted by. Corresponds to "BG-Must be submitted before(k)" textbox.
			if (changeOrder.SubmittedDate != null)
			{
				modificationRequest.AddNewElement("SubmittedDate", changeOrder.SubmittedDate);
			}

			//Date the change must be Approved by. Corresponds to "BG-Must be approved before(k)" textbox.	
			if (changeOrder.ApprovedDate != null)
			{
				modificationRequest.AddNewElement("ApprovedDate", changeOrder.ApprovedDate);
			}

			//Date the change must be Invoiced by. Corresponds to "BG-Must be invoiced before(k)" textbox.
			if (changeOrder.InvoiceDate != null)
			{
				modificationRequest.AddNewElement("InvoiceDate", changeOrder.InvoiceDate);
			}

			//Number of days delay requested. Corresponds to "Tm-Days Delay Requested" textbox.
			if (changeOrder.DelayRequestedDays.HasValue)
			{
				modificationRequest.AddNewElement("DelayRequestedDays", changeOrder.DelayRequestedDays);
			}

			//Number of approved days delayed. Corresponds to the "Tm-Days Delay Approved" textbox.	
			if (changeOrder.DelayApprovedDays.HasValue)
			{
				modificationRequest.AddNewElement("DelayApprovedDays", changeOrder.DelayApprovedDays);
			}

			//This is a GUID tied to the Code table CNChangeOrderTyp for the ChangeReason. Corresponds to "CO Type" combo “Pr-Change Order Type"
			if (changeOrder.ChangeOrderTypeRef.HasValue)
			{
				// The reference is wrapped as ChangeOrderTypeRef/ObjectID and only written when
				// the nullable has a value.
				modificationRequest.AddNewElement("ChangeOrderTypeRef").AddNewElement("ObjectID", changeOrder.ChangeOrderTypeRef);
			}

			//The PrimeChangeStatus can be updated for a given ChangeOrder.
			modificationRequest.AddNewElement("PrimeChangeStatus", changeOrder.PrimeChangeStatus);

			//The Submit To field can be updated for a given ChangeOrder.
			if (changeOrder.SubmitTo != null)
			{
				modificationRequest.AddNewElement("SubmitTo", changeOrder.SubmitTo);
			}

			//This is a GUID tied to the Employee that this Change Order is assigned to.
			if (changeOrder.EmployeeRef.HasValue)
			{
				// Wrapped as EmployeeRef/ObjectID and only written when the nullable has a value.
				modificationRequest.AddNewElement("EmployeeRef").AddNewElement("ObjectID", changeOrder.EmployeeRef);
			}

			//The Scope of Work that will be affected by approval of the change. Both internal and External WBS must be activated in the AIA configuration page to see this field
			if (changeOrder.Scope != null)
			{
				modificationRequest.AddNewElement("Scope", changeOrder.Scope);
			}

			//Yes No flag showing whether the CO is to go on the hot list. Corresponds to "HotList" checkbox.
			if (changeOrder.InHotList.HasValue)
			{
				modificationRequest.AddNewElement("InHotList", changeOrder.InHotList);
			}

			//Yes No flag showing whether the CO Amounts will be available for editing in AIA application. Corresponds to "Lock PCO Amounts" radio button in AIA Sage page.
			if (changeOrder.LockEdit.HasValue)
			{
				modificationRequest.AddNewElement("LockEdit", changeOrder.LockEdit);
			}

			//Yes No flag showing whether the CO Amounts will be available for editing in PM application.
			if (changeOrder.IsUpgradeOrder.HasValue)
			{
				modificationRequest.AddNewElement("IsUpgradeOrder", changeOrder.IsUpgradeOrder);
			}

			//Memo field containing notes for the item.
			if (changeOrder.Memo != null)
			{
				modificationRequest.AddNewElement("Memo", changeOrder.Memo);
			}

			// The detail sections are appended after every header field, in the order budget,
			// attachment, routing, prime. Each group is written as all adds, then all mods, then
			// all deletes. Moving these calls or reordering sections inside a helper changes the
			// element order of the request.
			GetBudgetNodes(changeOrder, modificationRequest);
			GetAttachmentNodes(changeOrder, modificationRequest);
			GetRoutingNodes(changeOrder, modificationRequest);
			GetPrimeNodes(changeOrder, modificationRequest);

			return modificationRequest;
		}

		/// <summary>
		/// Writes the budget detail lines straight under the request element. A null collection
		/// writes nothing for that section. An empty collection also writes nothing, because the
		/// loop never runs.
		/// </summary>
		private static void GetBudgetNodes(ChangeOrder changeOrder, XElement element)
		{
			//BudgetSubChangeDetailAdd section
			if (changeOrder.BudgetSubChangeDetailAdd != null)
			{
				foreach (BudgetSubChangeDetailAdd newBudgetSubChangeDetailAdd in changeOrder.BudgetSubChangeDetailAdd)
				{
					// One BudgetSubChangeDetailAdd element per item, in collection order. Add
					// lines carry no ObjectRef, because the line does not exist yet.
					XElement budgetSubChangeDetailAdd = element.AddNewElement("BudgetSubChangeDetailAdd");

					//Description of the BudgetDetail Item. Corresponds to "Description" column in "Budget Detail" tab in Budget Detail Window
					budgetSubChangeDetailAdd.AddNewElement("Desc", newBudgetSubChangeDetailAdd.Desc);

					//BG-Budget Change Hours.  Corresponds to "Hours" column in "Budget Detail" tab in Budget Detail Window.
					if (newBudgetSubChangeDetailAdd.Hours != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("BudgetChangeHours", newBudgetSubChangeDetailAdd.Hours);
					}

					//BG-Budget Change Units. Corresponds to "Units" column in "Budget Detail" tab in Budget Detail Window.
					if (newBudgetSubChangeDetailAdd.Units != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("BudgetChangeUnits", newBudgetSubChangeDetailAdd.Units);
					}

					//BG-Extended Amount. Corresponds to "Extended Amount" column in "Budget Detail" tab in Budget Detail Window.
					if (newBudgetSubChangeDetailAdd.Amount != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("BudgetChangeAmount", newBudgetSubChangeDetailAdd.Amount);
					}

					//This is a GUID tied to the VendorId for the Vendor Account in the AP Vendor Card. Used to reference the estimator that built the estimate.
					if (newBudgetSubChangeDetailAdd.VendorRef != null)
					{
						// References are nested as VendorRef/ObjectID, which is the same wrapping
						// used for the header references.
						budgetSubChangeDetailAdd.AddNewElement("VendorRef").AddNewElement("ObjectID", newBudgetSubChangeDetailAdd.VendorRef);
					}

					//This is a GUID tied to the SubcontractId for the Subcontractor in the Subcontractor Card. Used to reference the subcontractor.
					if (newBudgetSubChangeDetailAdd.SubcontractRef != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("SubcontractRef").AddNewElement("ObjectID", newBudgetSubChangeDetailAdd.SubcontractRef);
					}

					//This is a GUID tied to the Sub Change Order that is linked to this Budget Sub Change Detail line.
					if (newBudgetSubChangeDetailAdd.SubcontractLine != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("SubcontractLine", newBudgetSubChangeDetailAdd.SubcontractLine);
					}

					//The subcontract order number if this has been reserved. This should be an integer.
					if (newBudgetSubChangeDetailAdd.SubcontractOrderNumber != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("SubcontractOrderNumber", newBudgetSubChangeDetailAdd.SubcontractOrderNumber);
					}

					//0 = Pending, 1=PO Issued,2=Closed
					if (newBudgetSubChangeDetailAdd.Status != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("Status", newBudgetSubChangeDetailAdd.Status);
					}

					// Written only when set, and placed after Status to keep the element order of
					// the line.
					if (newBudgetSubChangeDetailAdd.ApprovedDate != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("ApprovedDate", newBudgetSubChangeDetailAdd.ApprovedDate);
					}

					//BG-Cost Code. This is the GUID tied to the Cost Code that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					budgetSubChangeDetailAdd.AddNewElement("CostCodeRef").AddNewElement("ObjectID", newBudgetSubChangeDetailAdd.CostCodeRef);

					//BG-Cost Type. This is the GUID tied to the Cost Type that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					budgetSubChangeDetailAdd.AddNewElement("CostTypeRef").AddNewElement("ObjectID", newBudgetSubChangeDetailAdd.CostTypeRef);

					//A memo that is associated with the Budget Sub Change Detail.
					if (newBudgetSubChangeDetailAdd.UserDefined1 != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("UserDefined1", newBudgetSubChangeDetailAdd.UserDefined1);
					}

					//A memo that is associated with the Budget Sub Change Detail.
					if (newBudgetSubChangeDetailAdd.Memo != null)
					{
						budgetSubChangeDetailAdd.AddNewElement("Memo", newBudgetSubChangeDetailAdd.Memo);
					}
				}
			}

			//BudgetSubChangeDetailMod section
			if (changeOrder.BudgetSubChangeDetailMod != null)
			{
				foreach (BudgetSubChangeDetailMod editBudgetSubChangeDetailMod in changeOrder.BudgetSubChangeDetailMod)
				{
					// A modified line is identified by ObjectRef/LineID rather than ObjectID,
					// which is the form used for the change order itself. Its other fields follow
					// the same order and null rules as the add lines.
					XElement budgetSubChangeDetailMod = element.AddNewElement("BudgetSubChangeDetailMod");

					//This is the GUID that is tied to the BudgetSubChangeDetail object that will be modified.
					budgetSubChangeDetailMod.AddNewElement("ObjectRef").AddNewElement("LineID", editBudgetSubChangeDetailMod.Object_Ref);

					//Description of the BudgetDetail Item. Corresponds to "Description" column in "Budget Detail" tab in Budget Detail Window.
					budgetSubChangeDetailMod.AddNewElement("Desc", editBudgetSubChangeDetailMod.Desc);

					//BG-Budget Change Hours.  Corresponds to "Hours" column in "Budget Detail" tab in Budget Detail Window.
					if (editBudgetSubChangeDetailMod.Hours != null)
					{
						budgetSubChangeDetailMod.AddNewElement("BudgetChangeHours", editBudgetSubChangeDetailMod.Hours);
					}

					//BG-Budget Change Units. Corresponds to "Units" column in "Budget Detail" tab in Budget Detail Window.
					if (editBudgetSubChangeDetailMod.Units != null)
					{
						budgetSubChangeDetailMod.AddNewElement("BudgetChangeUnits", editBudgetSubChangeDetailMod.Units);
					}

					//BG-Extended Amount. Corresponds to "Extended Amount" column in "Budget Detail" tab in Budget Detail Window.
					if (editBudgetSubChangeDetailMod.Amount != null)
					{
						budgetSubChangeDetailMod.AddNewElement("BudgetChangeAmount", editBudgetSubChangeDetailMod.Amount);
					}

					//This is a GUID tied to the VendorId for the Vendor Account in the AP Vendor Card. Used to reference the estimator that built the estimate.
					if (editBudgetSubChangeDetailMod.VendorRef != null)
					{
						budgetSubChangeDetailMod.AddNewElement("VendorRef").AddNewElement("ObjectID", editBudgetSubChangeDetailMod.VendorRef);
					}

					//This is a GUID tied to the SubcontractId for the Subcontractor in the Subcontractor Card. Used to reference the subcontractor.
					if (editBudgetSubChangeDetailMod.SubcontractRef != null)
					{
						budgetSubChangeDetailMod.AddNewElement("SubcontractRef").AddNewElement("ObjectID", editBudgetSubChangeDetailMod.SubcontractRef);
					}

					//This is a GUID tied to the Sub Change Order that is linked to this Budget Sub Change Detail line.
					if (editBudgetSubChangeDetailMod.SubcontractLine != null)
					{
						budgetSubChangeDetailMod.AddNewElement("SubcontractLine", editBudgetSubChangeDetailMod.SubcontractLine);
					}

					//The subcontract order number if this has been reserved. This should be an integer.
					if (editBudgetSubChangeDetailMod.SubcontractOrderNumber != null)
					{
						budgetSubChangeDetailMod.AddNewElement("SubcontractOrderNumber", editBudgetSubChangeDetailMod.SubcontractOrderNumber);
					}

					//0 = Pending, 1=PO Issued,2=Closed
					if (editBudgetSubChangeDetailMod.Status != null)
					{
						budgetSubChangeDetailMod.AddNewElement("Status", editBudgetSubChangeDetailMod.Status);
					}

					if (editBudgetSubChangeDetailMod.ApprovedDate != null)
					{
						budgetSubChangeDetailMod.AddNewElement("ApprovedDate", editBudgetSubChangeDetailMod.ApprovedDate);
					}

					//BG-Cost Code. This is the GUID tied to the Cost Code that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					budgetSubChangeDetailMod.AddNewElement("CostCodeRef").AddNewElement("ObjectID", editBudgetSubChangeDetailMod.CostCodeRef);

					//BG-Cost Type. This is the GUID tied to the Cost Type that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					budgetSubChangeDetailMod.AddNewElement("CostTypeRef").AddNewElement("ObjectID", editBudgetSubChangeDetailMod.CostTypeRef);

					//A memo that is associated with the Budget Sub Change Detail.
					if (editBudgetSubChangeDetailMod.UserDefined1 != null)
					{
						budgetSubChangeDetailMod.AddNewElement("UserDefined1", editBudgetSubChangeDetailMod.UserDefined1);
					}

					//A memo that is associated with the Budget Sub Change Detail.
					if (editBudgetSubChangeDetailMod.Memo != null)
					{
						budgetSubChangeDetailMod.AddNewElement("Memo", editBudgetSubChangeDetailMod.Memo);
					}
				}
			}

			//BudgetSubChangeDetailDel section
			if (changeOrder.BudgetSubChangeDetailDel != null)
			{
				foreach (BudgetSubChangeDetailDel deleteBudgetSubChangeDetailDel in changeOrder.BudgetSubChangeDetailDel)
				{
					// A delete carries only ObjectRef/LineID. The variable holds the inner
					// ObjectRef, so LineID is appended inside it rather than beside it.
					XElement budgetSubChangeDetailDel = element.AddNewElement("BudgetSubChangeDetailDel")
						.AddNewElement("ObjectRef");
					budgetSubChangeDetailDel.AddNewElement("LineID", deleteBudgetSubChangeDetailDel.Object_Ref);
				}
			}
		}

		/// <summary>
		/// Attachment lines use the same add, mod, del pattern. Add lines have no required fields,
		/// so an item with both values null still writes an empty ChangeOrderAttachmentLineAdd
		/// element.
		/// </summary>
		private static void GetAttachmentNodes(ChangeOrder changeOrder, XElement element)
		{
			//ChangeOrderAttachmentLineAdd section
			if (changeOrder.ChangeOrderAttachmentLineAdd != null)
			{
				foreach (ChangeOrderAttachmentLineAdd newChangeOrderAttachmentLineAdd in changeOrder.ChangeOrderAttachmentLineAdd)
				{
					XElement changeOrderAttachmentLineAdd = element.AddNewElement("ChangeOrderAttachmentLineAdd");

					//This is the Full Path to the file as it is stored in the filebank.
					if (newChangeOrderAttachmentLineAdd.FilePath != null)
					{
						// The model's FilePath is written under the element name
						// AttachmentFilePath.
						changeOrderAttachmentLineAdd.AddNewElement("AttachmentFilePath", newChangeOrderAttachmentLineAdd.FilePath);
					}

					//Description of the attachment.
					if (newChangeOrderAttachmentLineAdd.Description != null)
					{
						changeOrderAttachmentLineAdd.AddNewElement("Description", newChangeOrderAttachmentLineAdd.Description);
					}
				}
			}

			//ChangeOrderAttachmentLineMod section
			if (changeOrder.ChangeOrderAttachmentLineMod != null)
			{
				foreach (ChangeOrderAttachmentLineMod editChangeOrderAttachmentLineMod in changeOrder.ChangeOrderAttachmentLineMod)
				{
					XElement changeOrderAttachmentLineMod = element.AddNewElement("ChangeOrderAttachmentLineMod");

					// The modified attachment line is identified by LineID, written before its
					// optional fields.
					changeOrderAttachmentLineMod.AddNewElement("ObjectRef").AddNewElement("LineID", editChangeOrderAttachmentLineMod.Object_Ref);

					//This is the Full Path to the file as it is stored in the filebank.
					if (editChangeOrderAttachmentLineMod.FilePath != null)
					{
						changeOrderAttachmentLineMod.AddNewElement("AttachmentFilePath", editChangeOrderAttachmentLineMod.FilePath);
					}

					//Description of the attachment.
					if (editChangeOrderAttachmentLineMod.Description != null)
					{
						changeOrderAttachmentLineMod.AddNewElement("Description", editChangeOrderAttachmentLineMod.Description);
					}
				}
			}

			//ChangeOrderAttachmentLineDel section
			if (changeOrder.ChangeOrderAttachmentLineDel != null)
			{
				foreach (ChangeOrderAttachmentLineDel deleteChangeOrderAttachmentLineDel in changeOrder.ChangeOrderAttachmentLineDel)
				{
					// A delete writes only the line's LineID, nested under ObjectRef.
					element.AddNewElement("ChangeOrderAttachmentLineDel").AddNewElement("ObjectRef")
						.AddNewElement("LineID", deleteChangeOrderAttachmentLineDel.Object_Ref);
				}
			}
		}

		/// <summary>
		/// Routing lines follow the same add, mod, del pattern as attachments. No routing field is
		/// required, so an all-null add item still writes an empty element.
		/// </summary>
		private static void GetRoutingNodes(ChangeOrder changeOrder, XElement element)
		{
			//ChangeOrderRoutingAdd section
			if (changeOrder.ChangeOrderRoutingAdd != null)
			{
				foreach (ChangeOrderRoutingAdd newChangeOrderRoutingAdd in changeOrder.ChangeOrderRoutingAdd)
				{
					XElement changeOrderRoutingAdd = element.AddNewElement("ChangeOrderRoutingAdd");

					//Name of the routing Company.
					if (newChangeOrderRoutingAdd.RoutedTo != null)
					{
						changeOrderRoutingAdd.AddNewElement("RoutedTo", newChangeOrderRoutingAdd.RoutedTo);
					}

					// Optional like the other routing fields, and written between RoutedTo and
					// DateSent.
					if (newChangeOrderRoutingAdd.Description != null)
					{
						changeOrderRoutingAdd.AddNewElement("Description", newChangeOrderRoutingAdd.Description);
					}

					//BG-Date Sent
					if (newChangeOrderRoutingAdd.DateSent != null)
					{
						changeOrderRoutingAdd.AddNewElement("DateSent", newChangeOrderRoutingAdd.DateSent);
					}

					//BG-Date Needed By
					if (newChangeOrderRoutingAdd.DateNeededBy != null)
					{
						changeOrderRoutingAdd.AddNewElement("DateNeededBy", newChangeOrderRoutingAdd.DateNeededBy);
					}

					//BG-Date Returned
					if (newChangeOrderRoutingAdd.DateReturned != null)
					{
						changeOrderRoutingAdd.AddNewElement("DateReturned", newChangeOrderRoutingAdd.DateReturned);
					}

					//Notes about the Routing
					if (newChangeOrderRoutingAdd.Notes != null)
					{
						changeOrderRoutingAdd.AddNewElement("Notes", newChangeOrderRoutingAdd.Notes);
					}
				}
			}

			//ChangeOrderRoutingMod section
			if (changeOrder.ChangeOrderRoutingMod != null)
			{
				foreach (ChangeOrderRoutingMod editChangeOrderRoutingMod in changeOrder.ChangeOrderRoutingMod)
				{
					XElement changeOrderRoutingMod = element.AddNewElement("ChangeOrderRoutingMod");

					// The modified routing line is identified by ObjectRef/LineID ahead of its
					// optional fields.
					changeOrderRoutingMod.AddNewElement("ObjectRef").AddNewElement("LineID", editChangeOrderRoutingMod.Object_Ref);

					//Name of the routing Company.
					if (editChangeOrderRoutingMod.RoutedTo != null)
					{
						changeOrderRoutingMod.AddNewElement("RoutedTo", editChangeOrderRoutingMod.RoutedTo);
					}

					//BG-Routing Notes
					if (editChangeOrderRoutingMod.Description != null)
					{
						changeOrderRoutingMod.AddNewElement("Description", editChangeOrderRoutingMod.Description);
					}

					//BG-Date Sent
					if (editChangeOrderRoutingMod.DateSent != null)
					{
						changeOrderRoutingMod.AddNewElement("DateSent", editChangeOrderRoutingMod.DateSent);
					}

					//BG-Date Needed By
					if (editChangeOrderRoutingMod.DateNeededBy != null)
					{
						changeOrderRoutingMod.AddNewElement("DateNeededBy", editChangeOrderRoutingMod.DateNeededBy);
					}

					//BG-Date Returned
					if (editChangeOrderRoutingMod.DateReturned != null)
					{
						changeOrderRoutingMod.AddNewElement("DateReturned", editChangeOrderRoutingMod.DateReturned);
					}

					//Notes about the Routing
					if (editChangeOrderRoutingMod.Notes != null)
					{
						changeOrderRoutingMod.AddNewElement("Notes", editChangeOrderRoutingMod.Notes);
					}
				}
			}

			//ChangeOrderRoutingDel section
			if (changeOrder.ChangeOrderRoutingDel != null)
			{
				foreach (ChangeOrderRoutingDel deleteChangeOrderRoutingDel in changeOrder.ChangeOrderRoutingDel)
				{
					// A delete writes only the LineID of the routing line to remove.
					element.AddNewElement("ChangeOrderRoutingDel").AddNewElement("ObjectRef")
						.AddNewElement("LineID", deleteChangeOrderRoutingDel.Object_Ref);
				}
			}
		}

		/// <summary>
		/// Prime contract detail lines follow the same add, mod, del pattern. Desc and both cost
		/// references are always written, while the amounts and rates are written only when set.
		/// </summary>
		private static void GetPrimeNodes(ChangeOrder changeOrder, XElement element)
		{
			//PrimeChangeDetailAdd section
			if (changeOrder.PrimeChangeDetailAdd != null)
			{
				foreach (PrimeChangeDetailAdd newPrimeChangeDetailAdd in changeOrder.PrimeChangeDetailAdd)
				{
					// Add lines have no ObjectRef. The amounts and rates are written in the order
					// estimated, overhead, profit, requested, approved.
					XElement primeChangeDetailAdd = element.AddNewElement("PrimeChangeDetailAdd");

					//Description of the PrimeDetail Item.
					primeChangeDetailAdd.AddNewElement("Desc", newPrimeChangeDetailAdd.Desc);

					//Estimated Amount. This is the amount that an estimator estimated this change order
					if (newPrimeChangeDetailAdd.EstimatedAmount != null)
					{
						primeChangeDetailAdd.AddNewElement("EstimatedAmount", newPrimeChangeDetailAdd.EstimatedAmount);
					}

					//OH rate.  Corresponds to "OH %" column in Change Order Window.
					if (newPrimeChangeDetailAdd.OverheadRate != null)
					{
						primeChangeDetailAdd.AddNewElement("OverheadRate", newPrimeChangeDetailAdd.OverheadRate);
					}

					//Profit rate.  Corresponds to "Profit %" column in Change Order Window.
					if (newPrimeChangeDetailAdd.ProfitRate != null)
					{
						primeChangeDetailAdd.AddNewElement("ProfitRate", newPrimeChangeDetailAdd.ProfitRate);
					}

					//Requested Amount. Corresponds to the Requested Amount column in Change Order Window.
					if (newPrimeChangeDetailAdd.RequestedAmount != null)
					{
						primeChangeDetailAdd.AddNewElement("RequestedAmount", newPrimeChangeDetailAdd.RequestedAmount);
					}

					//Approved Amount.  Corresponds to the Approved Amount column in the Change Order Window.
					if (newPrimeChangeDetailAdd.ApprovedAmount != null)
					{
						primeChangeDetailAdd.AddNewElement("ApprovedAmount", newPrimeChangeDetailAdd.ApprovedAmount);
					}

					//This is the GUID tied to the Cost Code that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					primeChangeDetailAdd.AddNewElement("CostCodeRef").AddNewElement("ObjectID", newPrimeChangeDetailAdd.CostCodeRef);

					//This is the GUID tied to the Cost Type that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					primeChangeDetailAdd.AddNewElement("CostTypeRef").AddNewElement("ObjectID", newPrimeChangeDetailAdd.CostTypeRef);

					//Memo containing internal notes about this PrimeChangeDetail.
					if (newPrimeChangeDetailAdd.UserDefined1 != null)
					{
						primeChangeDetailAdd.AddNewElement("UserDefined1", newPrimeChangeDetailAdd.UserDefined1);
					}

					//Memo containing internal notes about this PrimeChangeDetail.
					if (newPrimeChangeDetailAdd.Memo != null)
					{
						primeChangeDetailAdd.AddNewElement("Memo", newPrimeChangeDetailAdd.Memo);
					}
				}
			}

			//PrimeChangeDetailMod section
			if (changeOrder.PrimeChangeDetailMod != null)
			{
				foreach (PrimeChangeDetailMod editPrimeChangeDetailMod in changeOrder.PrimeChangeDetailMod)
				{
					XElement primeChangeDetailMod = element.AddNewElement("PrimeChangeDetailMod");

					//This is the GUID that is tied to the PrimeChangeDetail object that will be modified.
					primeChangeDetailMod.AddNewElement("ObjectRef").AddNewElement("LineID", editPrimeChangeDetailMod.Object_Ref);

					// The description is always written on a modified prime line, even when it is
					// null.
					primeChangeDetailMod.AddNewElement("Desc", editPrimeChangeDetailMod.Desc);

					//Estimated Amount. This is the amount that an estimator estimated this change order
					if (editPrimeChangeDetailMod.EstimatedAmount != null)
					{
						primeChangeDetailMod.AddNewElement("EstimatedAmount", editPrimeChangeDetailMod.EstimatedAmount);
					}

					//OH rate.  Corresponds to "OH %" column in Change Order Window.
					if (editPrimeChangeDetailMod.OverheadRate != null)
					{
						primeChangeDetailMod.AddNewElement("OverheadRate", editPrimeChangeDetailMod.OverheadRate);
					}

					//Profit rate.  Corresponds to "Profit %" column in Change Order Window.
					if (editPrimeChangeDetailMod.ProfitRate != null)
					{
						primeChangeDetailMod.AddNewElement("ProfitRate", editPrimeChangeDetailMod.ProfitRate);
					}

					//Requested Amount. Corresponds to the Requested Amount column in Change Order Window.
					if (editPrimeChangeDetailMod.RequestedAmount != null)
					{
						primeChangeDetailMod.AddNewElement("RequestedAmount", editPrimeChangeDetailMod.RequestedAmount);
					}

					//Approved Amount.  Corresponds to the Approved Amount column in the Change Order Window.
					if (editPrimeChangeDetailMod.ApprovedAmount != null)
					{
						primeChangeDetailMod.AddNewElement("ApprovedAmount", editPrimeChangeDetailMod.ApprovedAmount);
					}

					//This is the GUID tied to the Cost Code that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					primeChangeDetailMod.AddNewElement("CostCodeRef").AddNewElement("ObjectID", editPrimeChangeDetailMod.CostCodeRef);

					//This is the GUID tied to the Cost Type that is used. Corresponds to "Cost Code/Cost Type" column in "Sub Detail" tab in Sub Schedule Window.
					primeChangeDetailMod.AddNewElement("CostTypeRef").AddNewElement("ObjectID", editPrimeChangeDetailMod.CostTypeRef);

					//Memo containing internal notes about this PrimeChangeDetail.
					if (editPrimeChangeDetailMod.UserDefined1 != null)
					{
						primeChangeDetailMod.AddNewElement("UserDefined1", editPrimeChangeDetailMod.UserDefined1);
					}

					//Memo containing internal notes about this PrimeChangeDetail.
					if (editPrimeChangeDetailMod.Memo != null)
					{
						primeChangeDetailMod.AddNewElement("Memo", editPrimeChangeDetailMod.Memo);
					}
				}
			}

			//PrimeChangeDetailDel section
			if (changeOrder.PrimeChangeDetailDel != null)
			{
				foreach (PrimeChangeDetailDel deletePrimeChangeDetailDel in changeOrder.PrimeChangeDetailDel)
				{
					// A delete contains only ObjectRef/LineID for the prime line to remove.
					XElement primeChangeDetailDel = element.AddNewElement("PrimeChangeDetailDel");
					primeChangeDetailDel.AddNewElement("ObjectRef").AddNewElement("LineID", deletePrimeChangeDetailDel.Object_Ref);
				}
			}
		}

		/// <summary>
		/// Returns a non-negative value from Random.Next, in the range 0 to int.MaxValue - 1. It is
		/// written as the requestID attribute so a reply can be matched to its request. All calls
		/// share one Random, seeded once.
		/// </summary>
		private static int RandomInt()
		{
			lock (SharedRandom)
			{
				return SharedRandom.Next();
			}
		}

		private static readonly Random SharedRandom = new Random();
	}
}
