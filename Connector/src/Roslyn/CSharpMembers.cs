/*
 * Models the values and members that generated classes are built from. Every piece renders itself
 * as C# text through ToCode, and where ToString is overridden it returns the same text. Pieces
 * nest through those calls, so an attribute renders its type and arguments, and a property renders
 * its attributes and its type. A type reference supplies the type names throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp;

namespace Connector.Roslyn
{
    /// <summary>
    /// A value written into generated code.
    /// </summary>
    public abstract class CSharpValue
    {
        public abstract string ToCode();

        public override string ToString() => ToCode();
    }

    /// <summary>
    /// A literal: strings are quoted and escaped, numbers written in the invariant culture.
    /// </summary>
    public class CSharpConstantValue : CSharpValue
    {
        public CSharpConstantValue(object value)
        {
            Value = value;
        }

        public object Value { get; }

        /// <summary>
        /// FormatPrimitive is asked to quote strings and not to use hex, so the string a"b becomes
        /// "a\"b" and the number 255 stays 255.
        /// </summary>
        public override string ToCode() => Value == null ? "null" : SymbolDisplay.FormatPrimitive(Value, true, false);
    }

    /// <summary>
    /// Code written as it is given: a name, an expression or a named attribute argument.
    /// </summary>
    public class CSharpReferenceValue : CSharpValue
    {
        public CSharpReferenceValue(string code)
        {
            Code = code ?? throw new ArgumentNullException(nameof(code));
        }

        public string Code { get; }

        /// <summary>
        /// The text is written as it is, with no escaping, so the caller must pass valid C#, for
        /// example "Name = \"x\"" for a named attribute argument.
        /// </summary>
        public override string ToCode() => Code;
    }

    public class CSharpAttribute
    {
        public CSharpAttribute(CSharpTypeReference type, params CSharpValue[] arguments)
        {
            Type = type ?? throw new ArgumentNullException(nameof(type));
            // An explicit null array is treated as no arguments, which renders as empty
            // parentheses, for example [global::Ns.KeyAttribute()].
            Arguments = arguments ?? new CSharpValue[0];
        }

        public CSharpTypeReference Type { get; }

        public CSharpValue[] Arguments { get; }

        public string ToCode() => "[" + Type.ToCode() + "(" + string.Join(", ", Arguments.Select(a => a.ToCode())) + ")]";

        public override string ToString() => ToCode();
    }

    /// <summary>
    /// A public auto-property.
    /// </summary>
    public class CSharpProperty
    {
        public CSharpProperty(string name, CSharpTypeReference type, IEnumerable<CSharpAttribute> attributes = null)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

            Name = name;
            Type = type ?? throw new ArgumentNullException(nameof(type));
            // ToArray takes a copy, so later changes to the caller's sequence do not reach the
            // generated code.
            Attributes = attributes?.ToArray() ?? new CSharpAttribute[0];
        }

        public string Name { get; }

        public CSharpTypeReference Type { get; }

        public CSharpAttribute[] Attributes { get; }

        /// <summary>
        /// Each attribute is followed by a space on the same line, for example
        /// "[global::Ns.KeyAttribute()] public global::System.Int32 Id { get; set; }".
        /// </summary>
        public string ToCode() => string.Concat(Attributes.Select(a => a.ToCode() + " ")) + "public " + Type.ToCode() + " " + Name + " { get; set; }";

        public override string ToString() => ToCode();
    }

    /// <summary>
    /// One statement; the semicolon is added.
    /// </summary>
    public class CSharpOperation
    {
        public CSharpOperation(string statement)
        {
            Statement = statement ?? throw new ArgumentNullException(nameof(statement));
        }

        public string Statement { get; }

        /// <summary>
        /// The statement is given without its trailing semicolon, because the semicolon is appended
        /// here.
        /// </summary>
        public string ToCode() => Statement + ";";

        public override string ToString() => ToCode();
    }

    /// <summary>
    /// ToCode writes these names in lower case as C# keywords, so each member must match a keyword:
    /// Internal becomes "internal".
    /// </summary>
    public enum AccessibiltyModifier
    {
        Public,
        Protected,
        Internal,
        Private
    }

    public class MethodBodyOptions
    {
        public MethodBodyOptions(bool isOverride, AccessibiltyModifier accessibility)
        {
            IsOverride = isOverride;
            Accessibility = accessibility;
        }

        public bool IsOverride { get; }

        public AccessibiltyModifier Accessibility { get; }

        /// <summary>
        /// For example, Protected with an override gives "protected override".
        /// </summary>
        internal string ToCode() => Accessibility.ToString().ToLowerInvariant() + (IsOverride ? " override" : "");
    }

    public class CSharpMethod
    {
        /// <summary>
        /// ToCode reads Options, ReturnType and Name, so all three must be set before the method is
        /// rendered.
        /// </summary>
        public CSharpMethod(string name, CSharpTypeReference returnType, MethodBodyOptions options, IEnumerable<CSharpOperation> operations)
        {
            Name = name;
            ReturnType = returnType;
            Options = options;
            Operations = operations ?? Enumerable.Empty<CSharpOperation>();
        }

        public string Name { get; }

        public CSharpTypeReference ReturnType { get; }

        public MethodBodyOptions Options { get; }

        public IEnumerable<CSharpOperation> Operations { get; }

        /// <summary>
        /// Generated methods take no parameters. The indentation matches the eight spaces
        /// CSharpClass puts before each member, and every operation goes on its own line twelve
        /// spaces in.
        /// </summary>
        public string ToCode() => Options.ToCode() + " " + ReturnType.ToCode() + " " + Name + "()\n        {\n"
                                  + string.Concat(Operations.Select(o => "            " + o.ToCode() + "\n")) + "        }";

        public override string ToString() => ToCode();
    }

    public class CSharpParameter
    {
        public CSharpParameter(string name, CSharpTypeReference type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public CSharpTypeReference Type { get; }

        public string ToCode() => Type.ToCode() + " " + Name;
    }

    /// <summary>
    /// A constructor that hands its base constructor the given arguments (values or parameter
    /// names).
    /// </summary>
    public class CSharpConstructor
    {
        public CSharpConstructor(AccessibiltyModifier accessibility, IEnumerable<CSharpParameter> parameters, IEnumerable<CSharpValue> baseArguments = null)
        {
            Accessibility = accessibility;
            Parameters = parameters?.ToArray() ?? new CSharpParameter[0];
            // A null value is kept as null and not replaced by an empty array: null leaves the
            // base call out, while an empty array writes ": base()".
            BaseArguments = baseArguments?.ToArray();
        }

        public AccessibiltyModifier Accessibility { get; }

        public CSharpParameter[] Parameters { get; }

        /// <summary>
        /// Null calls no base constructor explicitly.
        /// </summary>
        public CSharpValue[] BaseArguments { get; }

        /// <summary>
        /// For example, Public with one string parameter "name" and a base argument of
        /// CSharpReferenceValue("name") gives "public Account(global::System.String name) :
        /// base(name) { }"; the body is always empty.
        /// </summary>
        public string ToCode(string className) =>
            Accessibility.ToString().ToLowerInvariant() + " " + className + "(" + string.Join(", ", Parameters.Select(p => p.ToCode())) + ")"
            + (BaseArguments == null ? "" : " : base(" + string.Join(", ", BaseArguments.Select(a => a.ToCode())) + ")") + " { }";
    }
}
