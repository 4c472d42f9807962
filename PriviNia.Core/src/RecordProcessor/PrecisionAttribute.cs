/*
 * Lets a property declare a SQL precision and scale, and pushes those values into an Entity
 * Framework model builder.
 */
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace PriviNia.Core.RecordProcessor
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PrecisionAttribute : System.Attribute
    {
        public byte precision { get; set; }
        public byte scale { get; set; }

        public PrecisionAttribute(byte precision, byte scale)
        {
            this.precision = precision;
            this.scale = scale;
        }

        /// <summary>
        /// Call this while the model is being built. For each property that carries the attribute,
        /// the first instance found supplies both numbers, so [Precision(18, 4)] becomes
        /// HasPrecision(18, 4).
        /// </summary>
        public static void ConfigureModelBuilder(DbModelBuilder modelBuilder)
        {
            modelBuilder.Properties()
                .Where(x => x.GetCustomAttributes(false).OfType<PrecisionAttribute>().Any())
                .Configure(c => c
                .HasPrecision(
                c.ClrPropertyInfo.GetCustomAttributes(false).OfType<PrecisionAttribute>().First().precision,
                c.ClrPropertyInfo.GetCustomAttributes(false).OfType<PrecisionAttribute>().First().scale
                ));
        }
    }
}
