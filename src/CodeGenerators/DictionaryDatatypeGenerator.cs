/*
 * Emits a preserved empty class deriving from DictionaryStrongDataType closed over a dictionary's
 * key and value types, named from the escaped dictionary type plus an optional suffix.
 */
using System;
using Sellerix.ByteParser.DataTypes.Generic;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators
{
    class DictionaryDatatypeGenerator : ICodeGenerator
    {
        /// <summary>
        /// Fully qualified so that the generated file, which imports only UnityEngine.Scripting,
        /// needs no extra using.
        /// </summary>
        private const string TypeName = "Sellerix.ByteParser.DataTypes.Generic.DictionaryStrongDataType";
        private Type TargetType { get; }
        public string IndentString { get; }
        public string TypeSuffix { get; set; }
        public DictionaryDatatypeGenerator(Type targetType, int indentSize, char indentChar)
        {
            TargetType = targetType;
            IndentString = new string(indentChar, indentSize);
        }

        public string Generate()
        {
            var escapedTypeName = TypeNameHelper.GetEscapedTypeIdentifier(TargetType);
            // Expects a closed two-argument generic: index 0 is the key and 1 the value, so
            // Dictionary<int, string> gives base DictionaryStrongDataType<int,string>.
            var genericTypes = TargetType.GetGenericArguments();

            var csharpFirstGenericArgumentName = TypeNameHelper.GetCSharpTypeIdentifier(genericTypes[0]);
            var csharpSecondGenericArgumentName = TypeNameHelper.GetCSharpTypeIdentifier(genericTypes[1]);

            var genericType = $"{TypeName}<{csharpFirstGenericArgumentName},{csharpSecondGenericArgumentName}>";

            return IndentString +                   "[Preserve]\n" +
                   IndentString +                  $"public class {escapedTypeName}{TypeSuffix}DataType : {genericType} {{}}\n";
        }
    }
}
