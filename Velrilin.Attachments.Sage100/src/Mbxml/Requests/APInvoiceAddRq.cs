/*
 * Builds the XML body of an accounts-payable invoice add request from an Invoice model. GetHeader
 * creates the root element with a random requestID and the invoice-level fields. AddLines then
 * appends the three kinds of line elements to that same root. GetPartialRequest calls the two in
 * that order, and the warning variant reuses both with one element inserted between them.
 */
using System;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2._Models;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
	public static class APInvoiceAddRq
	{
		private static readonly Random SharedRandom = new Random();

		/// <summary>
		/// The header must be built before the lines, because AddLines only appends to an element
		/// it is given.
		/// </summary>
		public static XElement GetPartialRequest(Invoice invoice)
		{
			var element = GetHeader(invoice);
			AddLines(invoice, element);
			return element;
		}


		public static XElement GetHeader(Invoice invoice)
		{
			// One shared Random is seeded once, so two requests built in quick succession do not
			// repeat its seed.
			int RandomInt() { lock (SharedRandom) { return SharedRandom.Next(); } }

			var element = new XElement("APInvoiceAddRq");
			// Next() returns a non-negative int, so requestID is a number from 0 up to
			// int.MaxValue - 1.
			element.AddNewAttribute("requestID", RandomInt());

			element.AddNewElement("InvoiceNumber", invoice.InvoiceNumber);

			// The null-conditional skips this when ApReference itself is null, not only when the
			// order number is.
			if (invoice.ApReference?.PurchaseOrderNumber != null)
			{
				element.AddNewElement("PurchaseOrderNumber", invoice.ApReference.PurchaseOrderNumber);
			}

			if (invoice.ApReference?.VendorId != null)
			{
				// The chained call adds ObjectID to whatever the first AddNewElement returns, so
				// the id sits under VendorRef.
				element
					.AddNewElement("VendorRef")
					.AddNewElement("ObjectID", invoice.ApReference.VendorId)
					;
					
			}

			if (invoice.JobId != null)
			{
				element
					.AddNewElement("JobRef")
					.AddNewElement("ObjectID", invoice.JobId)
					;
			}

			if (invoice.PhaseId != null)
			{
				element
					.AddNewElement("PhaseRef")
					.AddNewElement("ObjectID", invoice.PhaseId)
					;
			}

			element.AddNewElement("Desc", invoice.Description);
			element.AddNewElement("InvoiceDate", invoice.InvoiceDate);
			element.AddNewElement("DueDate", invoice.DueDate);
			element.AddNewElement("DiscountDate", invoice.DiscountDate);
			// The enum is cast to int, so its numeric value is written rather than its member
			// name.
			element.AddNewElement("InvoiceType", (int)invoice.InvoiceType);
			element.AddNewElement("InvoiceStatus", (int)invoice.InvoiceStatus);

			// AccountingPeriod and PostingYear are written together or not at all.
			if (invoice.PostingPeriod != null)
			{
				element.AddNewElement("AccountingPeriod", invoice.PostingPeriod.AccountingPeriod);
				element.AddNewElement("PostingYear", invoice.PostingPeriod.PostingYear);
			}

			// Memo is the last header element, so any later children land after it.
			element.AddNewElement("Memo", invoice.Memo);

			return element;
		}

		/// <summary>
		/// Appends regular lines, then job cost lines, then equipment cost lines, each group in
		/// collection order. A null collection makes its foreach throw, while an empty one adds
		/// nothing.
		/// </summary>
		public static void AddLines(Invoice invoice, XElement element)
		{
			foreach (var line in invoice.LineItems)
			{
				var lineElement = new XElement("APInvoiceLineAdd");
				element.Add(lineElement);

				if (line.PartId != null)
				{
					lineElement
						.AddNewElement("PartRef")
						.AddNewElement("ObjectID", line.PartId)
						;
				}

				lineElement.AddNewElement("Desc", line.Description);
				lineElement.AddNewElement("Unit", line.Unit);
				lineElement.AddNewElement("Quantity", line.Quantity);
				lineElement.AddNewElement("UnitPrice", line.UnitPrice);

				// Unlike PartRef, the account and subaccount refs are written for every line, with
				// no null check.
				lineElement
					.AddNewElement("AccountRef")
					.AddNewElement("ObjectID", line.AccountId)
					;

				lineElement
					.AddNewElement("SubaccountRef")
					.AddNewElement("ObjectID", line.SubaccountId)
					;

			}

			foreach (var line in invoice.JobCostLines)
			{
				var lineElement = new XElement("APInvoiceJobCostLineAdd");
				element.Add(lineElement);

				// JobRef is written on every job cost line, while PhaseRef is written only when
				// PhaseId is set.
				lineElement
					.AddNewElement("JobRef")
					.AddNewElement("ObjectID", line.JobId)
					;

				if (line.PhaseId != null)
				{
					lineElement
						.AddNewElement("PhaseRef")
						.AddNewElement("ObjectID", line.PhaseId)
						;
				}

				lineElement.AddNewElement("Desc", line.Description);

				lineElement
					.AddNewElement("CostCodeRef")
					.AddNewElement("ObjectID", line.CostCodeId)
					;

				lineElement
					.AddNewElement("CostTypeRef")
					.AddNewElement("ObjectID", line.CostTypeId)
					;

				lineElement.AddNewElement("CostAmount", line.CostAmount);

			}

			// Equipment lines use the same cost code, cost type and amount fields, keyed by
			// EquipmentRef instead of a job.
			foreach (var line in invoice.EquipmentCostLines)
			{
				var lineElement = new XElement("APInvoiceEquipmentCostLineAdd");
				element.Add(lineElement);

				lineElement
					.AddNewElement("EquipmentRef")
					.AddNewElement("ObjectID", line.EquipmentId)
					;

				lineElement.AddNewElement("Desc", line.Description);

				lineElement
					.AddNewElement("CostCodeRef")
					.AddNewElement("ObjectID", line.CostCodeId)
					;

				lineElement
					.AddNewElement("CostTypeRef")
					.AddNewElement("ObjectID", line.CostTypeId)
					;

				lineElement.AddNewElement("CostAmount", line.CostAmount);

			}
		}

	}
}
