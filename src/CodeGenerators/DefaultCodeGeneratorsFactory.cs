/*
 * Picks, for one reflected type, the generator that writes its stub data-type class by testing an
 * ordered chain of kinds and returning the first match. Most kinds go to the universal generator
 * with a matching open generic base, while lists, dictionaries and tuples get dedicated
 * generators. Every generator gets this factory's indent settings, and a type matching no test
 * raises ArgumentException.
 */
using System;
using System.Collections.Generic;
using Sellerix.ByteParser.DataTypes;
using Sellerix.ByteParser.DataTypes.Array;
using Sellerix.ByteParser.DataTypes.Array2D;
using Sellerix.ByteParser.DataTypes.Generic;
using Sellerix.ByteParser.DataTypes.Generic.DTO;
using Sellerix.ByteParser.DataTypes.Generic.List;
using Sellerix.ByteParser.DataTypes.Nullable;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;
using Sellerix.Types.Interfaces;
using Sellerix.Types.Structs;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators
{
    public class DefaultCodeGeneratorsFactory : ICodeGeneratorsFactory
    {
        public int IndentSize { get; }
        public char IndentChar { get; }

        public DefaultCodeGeneratorsFactory(int indentSize, char indentChar)
        {
            IndentSize = indentSize;
            IndentChar = indentChar;
        }
        public ICodeGenerator GetDatatypeGenerator(Type targetType)
        {
            if (targetType.IsEnum)
            {
                return new UniversalDatatypeGenerator(typeof(EnumDataType<>), targetType, IndentSize, IndentChar);
            }

            // Only value types qualify here; a class implementing IBaseDTO falls through and,
            // matching nothing later, throws.
            if (typeof(IBaseDTO).IsAssignableFrom(targetType) && targetType.IsValueType)
            {
                return new UniversalDatatypeGenerator(typeof(IBaseDTOValueDataType<>), targetType, IndentSize, IndentChar);
            }

            // A subclass of List<T> has its own generic definition, so it is not routed here.
            if (targetType.IsGenericType && typeof(List<>).IsAssignableFrom(targetType.GetGenericTypeDefinition()))
            {
                return new ListDatatypeGenerator(targetType, IndentSize, IndentChar);
            }

            if (targetType.IsGenericType && typeof(Dictionary<,>).IsAssignableFrom(targetType.GetGenericTypeDefinition()))
            {
                return new DictionaryDatatypeGenerator(targetType, IndentSize, IndentChar);
            }

            if (typeof(IRange).IsAssignableFrom(targetType))
            {
                return new UniversalDatatypeGenerator(typeof(RangeDataType<>), targetType, IndentSize, IndentChar);
            }

            if (typeof(IVector2).IsAssignableFrom(targetType))
            {
                return new UniversalDatatypeGenerator(typeof(Vector2DataType<>), targetType, IndentSize, IndentChar);
            }

            // ReSharper disable once InconsistentNaming
            const string vtStart = "System.ValueTuple";
            const string tStart  = "System.Tuple";
            if (!targetType.IsArray && (targetType.FullName.StartsWith(vtStart) || targetType.FullName.StartsWith(tStart)))
            {
                return new TupleDatatypeGenerator(targetType, IndentSize, IndentChar);
            }

            // Nullables are generated from T, with a suffix to keep names apart: int? yields a
            // class intNullableDataType over SimpleNullableDataType<int>.
            var underlyingType = Nullable.GetUnderlyingType(targetType);
            if (underlyingType != null)
            {
                return new UniversalDatatypeGenerator(typeof(SimpleNullableDataType<>), underlyingType, IndentSize, IndentChar) {TypeSuffix = "Nullable"};
            }

            if (targetType.IsArray)
            {
                var arrayElementType = targetType.GetElementType();
                // Rank 1 uses the one-dimensional base and every other rank the 2D base; a jagged
                // int[][] has rank 1 and element int[], giving GenericArrayDataType<int[]> named
                // int_arrayArrayDataType.
                if (targetType.GetArrayRank() == 1)
                {
                    return new UniversalDatatypeGenerator(typeof(GenericArrayDataType<>), arrayElementType, IndentSize, IndentChar) {TypeSuffix = "Array"};
                }

                return new UniversalDatatypeGenerator(typeof(BaseSimpleArray2DDataType<>), arrayElementType, IndentSize, IndentChar) {TypeSuffix = "Array2D"};
            }

            // Reached for any kind not listed above.
            throw new ArgumentException("Can't generate datatype for " + TypeNameHelper.GetCSharpTypeIdentifier(targetType), nameof(targetType));
        }
    }
}
