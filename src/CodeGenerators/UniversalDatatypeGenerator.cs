/*
 * Emits a preserved empty class for a target type whose base is a supplied open generic data type
 * closed over that type, so one generator serves many kinds.
 */
using System;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators
{
    internal class UniversalDatatypeGenerator : ICodeGenerator
    {
        Type BaseClass { get; }
        Type TargetType { get; }

        public string IndentString { get; }
        public string TypeSuffix { get; set; }


        public UniversalDatatypeGenerator(Type baseClass, Type targetType, int indentSize, char indentChar)
        {
            BaseClass = baseClass;
            TargetType = targetType;
            IndentString = new string(indentChar, indentSize);
        }
        public string Generate()
        {
            var escapedTypeName = TypeNameHelper.GetEscapedTypeIdentifier(TargetType);
            var csharpTypeName = TypeNameHelper.GetCSharpTypeIdentifier(TargetType);
            // The open base becomes a format string with {0} for its parameter, filled with the
            // target's C# name; only {0} is supplied, so a base with two parameters makes
            // string.Format throw.
            var baseClassTypeName = string.Format(TypeNameHelper.GetStringFormatForGenericType(BaseClass), csharpTypeName);

            return IndentString + "[Preserve]\n" +
                   IndentString +                  $"public class {escapedTypeName}{TypeSuffix}DataType : {baseClassTypeName} {{}}" + '\n';
        }

    }
}
