/*
 * Builds the same invoice add request under another root name, with an API warning message placed
 * after the header and before the line elements.
 */
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2._Models;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
	public static class APInvoiceAddWithWarningRq
	{
		public static XElement GetPartialRequest(Invoice invoice)
		{
			var element = APInvoiceAddRq.GetHeader(invoice);
			// Renaming the root keeps every header child already added, so only the name differs
			// from the plain request.
			element.Name = "APInvoiceAddWithWarningRq";
			element.AddNewElement("APIWarningMessage", invoice.APIWarningMessage);
			APInvoiceAddRq.AddLines(invoice, element);
			return element;
		}

	}
}
