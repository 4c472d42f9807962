/*
 * Maps an invoice line type code to a new line item handler, for the codes 1, 2, 4, 5 and 8.
 */
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler
{
    public static class InvoiceLineObjCreator
    {
        /// <summary>
        /// The map holds factories rather than instances, so each call returns a new object.
        /// </summary>
        private static readonly Dictionary<int, Func<IInvoiceLineItem>> InvoiceLineTypeDictionary = new Dictionary<int, Func<IInvoiceLineItem>>
        {
            { 1, () => new Job() },
            { 2, () => new Inventory() },
            { 4, () => new Equipment() },
            { 5, () => new EmWorkOrder() },
            { 8, () => new SmWorkOrder() },
        };

        public static IInvoiceLineItem Create(int lineType)
        {
            // Any other code, such as 3, makes the indexer throw KeyNotFoundException.
            return InvoiceLineTypeDictionary[lineType]();
        }
    }
}
