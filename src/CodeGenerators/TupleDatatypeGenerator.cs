/*
 * Emits a preserved empty class deriving from TupleDataType or ValueTupleDataType closed over all
 * the tuple's type arguments, so one base serves every arity.
 */
using System;
using System.Linq;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators
{
    internal class TupleDatatypeGenerator : ICodeGenerator
    {
        private Type TargetType { get; }
        public string IndentString { get; }
        public string TypeSuffix { get; set; }

        public TupleDatatypeGenerator(Type targetType, int indentSize, char indentChar)
        {
            TargetType = targetType;
            IndentString = new string(indentChar, indentSize);
        }

        public string Generate()
        {
            // Arguments are joined by a bare comma: ValueTuple<int, string> gives base
            // Sellerix.ByteParser.DataTypes.Generic.ValueTupleDataType<int,string>.
            var tupleArgs = string.Join(",",
                                        TargetType.GetGenericArguments()
                                                  .Select(TypeNameHelper.GetCSharpTypeIdentifier));
            // A System.Tuple prefix picks the reference-tuple base; any other name, which the
            // factory limits to System.ValueTuple, picks the value-tuple base.
            var tupleImplPrefix = TargetType.FullName.StartsWith("System.Tuple") ? "TupleDataType" : "ValueTupleDataType";

            var tupleImplementationTypeName = $"Sellerix.ByteParser.DataTypes.Generic.{tupleImplPrefix}";
            var escapedTypeName = TypeNameHelper.GetEscapedTypeIdentifier(TargetType);
            var baseClassTypeName = $"{tupleImplementationTypeName}<{tupleArgs}>";

            return IndentString + "[Preserve]\n" +
                   IndentString + $"public class {escapedTypeName}{TypeSuffix}DataType : {baseClassTypeName} {{}}" + '\n';
        }
    }
}
