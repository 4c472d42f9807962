/*
 * Integration kinds valued 1, 2, 3 and 99. Each EnumMember value repeats its own member name as
 * the text form.
 */
using System.Runtime.Serialization;

namespace PriviNia.Core.ApiSystemModels
{
    public enum IntegrationType
    {
        [EnumMember(Value = "v1")] v1 = 1, 
        [EnumMember(Value = "v2")] v2,
        [EnumMember(Value = "project")] project,
        [EnumMember(Value = "customPrivate")] customPrivate = 99,
    }
}
