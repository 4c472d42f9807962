/*
 * Builds the source text of one public class from its parts. ToString writes the namespace block,
 * then the class's attributes, then the class header with its base type followed by its
 * interfaces, and then its constructors, properties and methods in that order. Each part is
 * written by its own ToCode, so CSharpClass only handles layout and indentation. Null collections
 * passed to the constructor read as empty sequences, so ToString can loop over every part without
 * null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Connector.Roslyn
{
    /// <summary>
    /// A public class to generate: its namespace, base type, attributes, interfaces, constructors,
    /// properties and methods. ToString gives its source.
    /// </summary>
    public class CSharpClass
    {
        private readonly IEnumerable<CSharpAttribute> _attributes;
        private readonly IEnumerable<CSharpTypeReference> _implements;
        private readonly IEnumerable<CSharpProperty> _properties;

        public CSharpClass(string @namespace, string name, CSharpTypeReference baseType = null,
            IEnumerable<CSharpAttribute> attributes = null, IEnumerable<CSharpTypeReference> implements = null,
            IEnumerable<CSharpProperty> properties = null, IEnumerable<CSharpConstructor> constructors = null,
            IEnumerable<CSharpMethod> methodOptions = null)
        {
            // The name is required because it is written both as the class name and as the name of
            // every constructor.
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

            Namespace = @namespace;
            Name = name;
            BaseType = baseType;
            _attributes = attributes;
            _implements = implements;
            _properties = properties;
            // Constructors and methods are set to empty sequences here, while attributes,
            // interfaces and properties stay raw and are defaulted in their virtual getters, so a
            // subclass can override those three.
            Constructors = constructors ?? Enumerable.Empty<CSharpConstructor>();
            Methods = methodOptions ?? Enumerable.Empty<CSharpMethod>();
        }

        public string Namespace { get; }

        public string Name { get; }

        public CSharpTypeReference BaseType { get; }

        public virtual IEnumerable<CSharpAttribute> Attributes => _attributes ?? Enumerable.Empty<CSharpAttribute>();

        public virtual IEnumerable<CSharpTypeReference> Implements => _implements ?? Enumerable.Empty<CSharpTypeReference>();

        public virtual IEnumerable<CSharpProperty> Properties => _properties ?? Enumerable.Empty<CSharpProperty>();

        public IEnumerable<CSharpConstructor> Constructors { get; }

        public IEnumerable<CSharpMethod> Methods { get; }

        public override string ToString()
        {
            var code = new StringBuilder();
            code.Append("namespace ").Append(Namespace).Append("\n{\n");
            // The extra null guard covers an override of Attributes that returns null.
            foreach (var attribute in Attributes ?? Enumerable.Empty<CSharpAttribute>())
                code.Append("    ").Append(attribute.ToCode()).Append("\n");

            // BaseType goes first because C# needs a base class before any interfaces, and nulls
            // are dropped. For example, with no base type and one interface the header ends in " :
            // global::Ns.IFoo"; with neither, no colon is written.
            var bases = new[] { BaseType }.Concat(Implements ?? Enumerable.Empty<CSharpTypeReference>()).Where(b => b != null).ToArray();
            code.Append("    public class ").Append(Name);
            if (bases.Any())
                code.Append(" : ").Append(string.Join(", ", bases.Select(b => b.ToCode())));
            code.Append("\n    {\n");

            // A constructor is given the class name because its declaration has to repeat it.
            foreach (var constructor in Constructors)
                code.Append("        ").Append(constructor.ToCode(Name)).Append("\n");
            foreach (var property in Properties)
                code.Append("        ").Append(property.ToCode()).Append("\n");
            foreach (var method in Methods)
                code.Append("        ").Append(method.ToCode()).Append("\n");

            return code.Append("    }\n}\n").ToString();
        }
    }
}
