/*
 * Tests three conversions in TypeNameHelper: full C# identifiers for closed types, escaped
 * identifiers fit for class names, and string.Format templates for open generic definitions. It
 * also checks the ArgumentException raised when a type is in the wrong generic state.
 */
using System;
using System.Collections.Generic;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;
using Xunit;

namespace Sellerix.ByteParser.IL2CppStubGenerator.Tests
{
    public class TypeNameHelperTests
    {
        /// <summary>
        /// Nested shows that an inner class is written with a dot after its outer class.
        /// </summary>
        public class Nested
        {
        }

        /// <summary>
        /// Built-in types appear as C# keywords and generic arguments are separated by ", ".
        /// Nullable value types end in ?, and array ranks keep their C# source order, so int[,][]
        /// comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData(typeof(int), "int")]
        [InlineData(typeof(Nested), "Sellerix.ByteParser.IL2CppStubGenerator.Tests.TypeNameHelperTests.Nested")]
        [InlineData(typeof(Dictionary<string, int[]>), "System.Collections.Generic.Dictionary<string, int[]>")]
        [InlineData(typeof(int?), "int?")]
        [InlineData(typeof(int[,][]), "int[,][]")]
        public void WritesCSharpTypeIdentifiers(Type type, string expected)
        {
            Assert.Equal(expected, TypeNameHelper.GetCSharpTypeIdentifier(type));
        }

        [Fact]
        public void EscapesIdentifiersAndFormatsOpenGenerics()
        {
            // Escaping turns dots into underscores. An array argument becomes the suffix _array
            // and a nullable argument becomes _nullable.
            Assert.Equal("System_Collections_Generic_Listint_array", TypeNameHelper.GetEscapedTypeIdentifier(typeof(List<int[]>)));
            Assert.Equal("System_Collections_Generic_Listint_nullable", TypeNameHelper.GetEscapedTypeIdentifier(typeof(List<int?>)));
            // An open definition yields numbered placeholders where its type parameters go, ready
            // to be filled by string.Format.
            Assert.Equal("System.Collections.Generic.Dictionary<{0}, {1}>", TypeNameHelper.GetStringFormatForGenericType(typeof(Dictionary<,>)));
        }

        [Fact]
        public void RefusesGenericsInTheWrongState()
        {
            // Identifiers need a closed type, so List<> is refused. Templates need an open
            // definition, so both a non-generic type and a closed generic are refused.
            Assert.StartsWith("Should be closed type", Assert.Throws<ArgumentException>(() => TypeNameHelper.GetCSharpTypeIdentifier(typeof(List<>))).Message);
            Assert.StartsWith("Should be open generic type", Assert.Throws<ArgumentException>(() => TypeNameHelper.GetStringFormatForGenericType(typeof(int))).Message);
            Assert.StartsWith("Should be open generic type", Assert.Throws<ArgumentException>(() => TypeNameHelper.GetStringFormatForGenericType(typeof(List<int>))).Message);
        }
    }
}
