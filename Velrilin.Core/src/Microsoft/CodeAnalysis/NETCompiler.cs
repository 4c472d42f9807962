namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the compiler can emit the attributed type as part of the generated assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Specifies the default nullability context used by code generators.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Nullability flag for the attributed scope, as read by the compiler.
        /// </summary>
        public readonly byte Flag;

        /// <summary>
        /// Declared locally because the target framework does not provide these attributes, yet
        /// nullable annotations need them.
        /// </summary>
        public NullableContextAttribute(byte b)
        {
            Flag = b;
        }
    }

    /// <summary>
    /// Specifies the default nullability context used for type references.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One flag per type position; the single byte form applies the same flag to every
        /// position.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte b) { NullableFlags = new byte[] { b }; }
        public NullableAttribute(byte[] b) { NullableFlags = b; }
    }
}
