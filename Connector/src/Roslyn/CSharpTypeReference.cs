using System;
using System.Linq;

namespace Connector.Roslyn
{
    /// <summary>
    /// A type as generated code names it: written with global:: and its namespace, so no using or
    /// generated name can hide it.
    /// </summary>
    public class CSharpTypeReference
    {
        public CSharpTypeReference(string @namespace, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

            Namespace = @namespace;
            Name = name;
        }

        public static CSharpTypeReference Void { get; } = new CSharpTypeReference(null, "void");

        public string Namespace { get; }

        /// <summary>
        /// The simple name, without namespace or type arguments.
        /// </summary>
        public string Name { get; }

        public virtual string ToCode() => string.IsNullOrEmpty(Namespace) ? Name : "global::" + Namespace + "." + Name;

        public override string ToString() => ToCode();
    }

    /// <summary>
    /// A generic type with its type arguments, e.g. DbSet&lt;Account&gt;.
    /// </summary>
    public class CSharpGenericTypeReference : CSharpTypeReference
    {
        public CSharpGenericTypeReference(CSharpTypeReference genericType, params CSharpTypeReference[] typeArguments)
            : base(genericType.Namespace, genericType.Name)
        {
            GenericType = genericType;
            TypeArguments = typeArguments;
        }

        public CSharpTypeReference GenericType { get; }

        public CSharpTypeReference[] TypeArguments { get; }

        public override string ToCode() => GenericType.ToCode() + "<" + string.Join(", ", TypeArguments.Select(t => t.ToCode())) + ">";
    }

    /// <summary>
    /// A one-dimensional array of a type, e.g. a binary column's byte[].
    /// </summary>
    public class CSharpArrayTypeReference : CSharpTypeReference
    {
        public CSharpArrayTypeReference(CSharpTypeReference elementType)
            : base(elementType.Namespace, elementType.Name + "[]")
        {
            ElementType = elementType;
        }

        public CSharpTypeReference ElementType { get; }

        public override string ToCode() => ElementType.ToCode() + "[]";
    }

    public static class CSharpTypeReferenceExtensions
    {
        /// <summary>
        /// An open generic type (typeof(X&lt;,&gt;)) gives the bare name, to be closed with
        /// <see cref="CSharpGenericTypeReference"/>; a closed one carries its type arguments.
        /// </summary>
        public static CSharpTypeReference ToTypeReference(this Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            if (type == typeof(void))
                return CSharpTypeReference.Void;

            if (type.IsArray)
                return new CSharpArrayTypeReference(type.GetElementType().ToTypeReference());

            var name = type.Name;
            var tick = name.IndexOf('`');
            if (tick >= 0)
                name = name.Substring(0, tick);

            var container = type.IsNested ? type.DeclaringType.ToTypeReference() : null;
            var reference = new CSharpTypeReference(container == null ? type.Namespace : (container.Namespace == null ? "" : container.Namespace + ".") + container.Name, name);

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
                return new CSharpGenericTypeReference(reference, type.GetGenericArguments().Select(t => t.ToTypeReference()).ToArray());

            return reference;
        }

        public static CSharpTypeReference ToTypeReference(this CSharpClass cSharpClass) => new CSharpTypeReference(cSharpClass.Namespace, cSharpClass.Name);
    }
}
