/*
 * Maps a numeric line type to a factory for the matching IPurchaseOrderLineItem implementation,
 * and Create runs that factory, so each call yields a new instance. Only types 1, 2, 4, 5 and 8
 * are mapped; any other value makes the dictionary lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler
{
    public static class PoItemObjCreator
    {
        private static readonly Dictionary<int, Func<IPurchaseOrderLineItem>> InvoiceLineTypeDictionary = new Dictionary<int, Func<IPurchaseOrderLineItem>>
    {
        { 1, () => new Job() },
        { 2, () => new Inventory() },
        { 4, () => new Equipment() },
        { 5, () => new EmWorkOrder() },
        { 8, () => new SmWorkOrder() }
    };

        public static IPurchaseOrderLineItem Create(int lineType)
        {
            return InvoiceLineTypeDictionary[lineType]();
        }
    }
}
