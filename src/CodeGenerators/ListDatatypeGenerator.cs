/*
 * Emits a preserved empty class deriving from ListStrongDataType closed over a list's element
 * type, named after the escaped list type.
 */
using System;
using Sellerix.ByteParser.DataTypes.Generic.List;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators
{
    class ListDatatypeGenerator : ICodeGenerator
    {
        const string TypeName = "Sellerix.ByteParser.DataTypes.Generic.List.ListStrongDataType";
        Type TargetType { get; }
        public string IndentString { get; }
        public string TypeSuffix { get; set; }

        public ListDatatypeGenerator(Type targetType, int indentSize, char indentChar)
        {
            TargetType = targetType;
            IndentString = new string(indentChar, indentSize);
        }

        public string Generate()
        {
            var escapedTypeName = TypeNameHelper.GetEscapedTypeIdentifier(TargetType);
            // Only the first argument is read; List<Foo.Bar> gives base
            // ListStrongDataType<Foo.Bar> and class
            // System_Collections_Generic_ListFoo_BarDataType, since escaping drops angle brackets
            // and turns dots into underscores.
            var csharpGenericArgumentName = TypeNameHelper.GetCSharpTypeIdentifier(TargetType.GetGenericArguments()[0]);
            var genericType = $"{TypeName}<{csharpGenericArgumentName}>";

            // Doubled braces in the interpolated string emit a literal empty body {}.
            return IndentString +                   "[Preserve]\n" +
                   IndentString +                  $"public class {escapedTypeName}{TypeSuffix}DataType : {genericType} {{}}\n";
        }
    }
}
