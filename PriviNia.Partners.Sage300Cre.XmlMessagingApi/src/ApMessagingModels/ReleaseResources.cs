/*
 * Has no members, so it serializes as an empty ReleaseResources element.
 */
namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class ReleaseResources
    {
    }
}
