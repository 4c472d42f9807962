/*
 * Posting contract. A transaction batch yields a serialized string, while an invoice batch yields
 * either the three raw workflow replies or the deserialized process reply.
 */
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public interface ISage300CreMessagingClient
    {
        string PostGlProcess(GlMessagingModels.Batch batch);
        WorkflowResponse PostApInvoice(ApMessagingModels.Batch batch);
        PostMessageResponse PostApInvoiceReturnPostMessageResponse(ApMessagingModels.Batch batch);
    }
}
