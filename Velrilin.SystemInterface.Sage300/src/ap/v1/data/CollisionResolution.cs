/*
 * Collision-handling choices sent with an attachment request; unlike the lowercase status enums,
 * these wire names are capitalized.
 */
using System.Runtime.Serialization;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data {
    public enum CollisionResolution {
        [EnumMember( Value = "Overwrite" )]
        Overwrite = 1,

        [EnumMember( Value = "Unique" )]
        Unique = 2,

        [EnumMember( Value = "Fail" )]
        Fail = 3
    }
}
