/*
 * Pins the class name and the base class that DefaultCodeGeneratorsFactory chooses for each kind
 * of type. Each case asks for a per-type generator and compares its whole Generate output. An
 * unsupported type must be refused as soon as its generator is requested. The two empty
 * FactoryModel structs implement IRange and IVector2 so the range and vector routes can be
 * reached.
 */
using System;
using System.Collections.Generic;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators;
using Sellerix.Types.Interfaces;
using Xunit;

namespace FactoryModel
{
    public struct Span : IRange
    {
    }

    public struct Offset : IVector2
    {
    }
}

namespace Sellerix.ByteParser.IL2CppStubGenerator.Tests
{
    public class DefaultCodeGeneratorsFactoryTests
    {
        /// <summary>
        /// This prefix is shared by every expected base class, so each base is checked fully
        /// qualified.
        /// </summary>
        private const string DataTypes = "Sellerix.ByteParser.DataTypes.";

        /// <summary>
        /// Class names are the escaped identifier plus a kind suffix: dots become underscores and
        /// generic arguments are appended with no separator. For example, List&lt;int&gt; gives
        /// System_Collections_Generic_Listint, and nullables, arrays and 2D arrays add Nullable,
        /// Array and Array2D before DataType. Dictionary and tuple bases list their arguments as
        /// int,string with no space. The array-of-tuple base instead nests the full identifier
        /// System.ValueTuple&lt;int, long&gt;.
        /// </summary>
        [Theory]
        [InlineData(typeof(FacadeModel.Shade), "FacadeModel_ShadeDataType : " + DataTypes + "EnumDataType<FacadeModel.Shade>")]
        [InlineData(typeof(FacadeModel.Point), "FacadeModel_PointDataType : " + DataTypes + "Generic.DTO.IBaseDTOValueDataType<FacadeModel.Point>")]
        [InlineData(typeof(List<int>), "System_Collections_Generic_ListintDataType : " + DataTypes + "Generic.List.ListStrongDataType<int>")]
        [InlineData(typeof(Dictionary<int, string>), "System_Collections_Generic_DictionaryintstringDataType : " + DataTypes + "Generic.DictionaryStrongDataType<int,string>")]
        [InlineData(typeof(FactoryModel.Span), "FactoryModel_SpanDataType : " + DataTypes + "RangeDataType<FactoryModel.Span>")]
        [InlineData(typeof(FactoryModel.Offset), "FactoryModel_OffsetDataType : " + DataTypes + "Vector2DataType<FactoryModel.Offset>")]
        [InlineData(typeof(ValueTuple<int, string>), "System_ValueTupleintstringDataType : " + DataTypes + "Generic.ValueTupleDataType<int,string>")]
        [InlineData(typeof(Tuple<int, string>), "System_TupleintstringDataType : " + DataTypes + "Generic.TupleDataType<int,string>")]
        [InlineData(typeof(int?), "intNullableDataType : " + DataTypes + "Nullable.SimpleNullableDataType<int>")]
        [InlineData(typeof(long[]), "longArrayDataType : " + DataTypes + "Array.GenericArrayDataType<long>")]
        [InlineData(typeof(long[,]), "longArray2DDataType : " + DataTypes + "Array2D.BaseSimpleArray2DDataType<long>")]
        [InlineData(typeof(ValueTuple<int, long>[]), "System_ValueTupleintlongArrayDataType : " + DataTypes + "Array.GenericArrayDataType<System.ValueTuple<int, long>>")]
        public void RoutesEachKindToItsBaseClass(Type type, string classAndBase)
        {
            // The factory is built with an indent size of 4 and a space as the indent character.
            // This gives the single four-space indent on each expected line.
            var code = new DefaultCodeGeneratorsFactory(4, ' ').GetDatatypeGenerator(type).Generate();

            // The comparison covers the whole text, so the [Preserve] line, the empty {} body and
            // the trailing newline are all required exactly.
            Assert.Equal("    [Preserve]\n    public class " + classAndBase + " {}\n", code);
        }

        [Fact]
        public void RefusesAnUnsupportedType()
        {
            var factory = new DefaultCodeGeneratorsFactory(4, ' ');

            // The refusal is an ArgumentException thrown by GetDatatypeGenerator itself, not by
            // Generate, and its message names the type in C# form.
            var exception = Assert.Throws<ArgumentException>(() => factory.GetDatatypeGenerator(typeof(FacadeModel.Shelf)));
            Assert.Contains("Can't generate datatype for FacadeModel.Shelf", exception.Message);
        }
    }
}
