/*
 * Has no members, so it serializes as an empty ReleaseResources element.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
{
    public class ReleaseResources
    {
    }
}
