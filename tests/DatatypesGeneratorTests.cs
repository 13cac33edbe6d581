/*
 * Checks the single-file output of DatatypesGenerator. Each test writes the given types to
 * Datatypes.cs under the root namespace "Game", using a factory that indents with four spaces. It
 * reads the text back and asserts on exact substrings, so newlines, indentation and spacing are
 * all part of what is tested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators;
using Xunit;

namespace Sellerix.ByteParser.IL2CppStubGenerator.Tests
{
    public class DatatypesGeneratorTests
    {
        private static string Generate(params Type[] types)
        {
            // A fresh temp subdirectory per call keeps tests from reading each other's output;
            // nothing here deletes the file afterward.
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Datatypes.cs");
            DatatypesGenerator.Generate(types, new DefaultCodeGeneratorsFactory(4, ' '), "Game", path);
            return File.ReadAllText(path);
        }

        [Fact]
        public void WritesTheGroupsInOrder()
        {
            // The input order is generic, array, nullable, enum, array. This proves the output is
            // regrouped into the enum, nullable, array and generic blocks rather than following
            // input order.
            var file = Generate(typeof(List<int>), typeof(long[]), typeof(int?), typeof(FacadeModel.Shade), typeof(ValueTuple<int, long>[]));

            Assert.StartsWith("using UnityEngine.Scripting;\n", file);
            // Each search string ties a namespace header to the first class inside it, which also
            // pins the [Preserve] line and the four-space indent.
            var enums = file.IndexOf("namespace Game.ByteParser.EnumDataTypes\n{\n    [Preserve]\n    public class FacadeModel_ShadeDataType ");
            var nullables = file.IndexOf("namespace Game.ByteParser.NullableDataTypes\n{\n    [Preserve]\n    public class intNullableDataType ");
            var arrays = file.IndexOf("namespace Game.ByteParser.ArrayDataTypes\n{\n    [Preserve]\n    public class longArrayDataType ");
            var generics = file.IndexOf("namespace Game.ByteParser.GenericDataTypes\n{\n    [Preserve]\n    public class System_Collections_Generic_ListintDataType ");
            // Requiring 0 < enums also requires the using line to come before every block.
            Assert.True(0 < enums && enums < nullables && nullables < arrays && arrays < generics, file);
            var tupleArray = file.IndexOf("public class System_ValueTupleintlongArrayDataType ");
            // The tuple array must sit in the array block. The first and last matches of its
            // prefix must be equal, which only holds if no other class name, such as a bare tuple
            // datatype, starts with it.
            Assert.True(arrays < tupleArray && tupleArray < generics && tupleArray == file.LastIndexOf("public class System_ValueTupleintlong"), file);
        }

        [Fact]
        public void WritesNoBlockForEmptyGroupsAndSkipsTypesOfNoGroup()
        {
            // The factory refuses this type, yet the file still holds the using line and nothing
            // more: no exception escapes and no empty namespace block is written.
            Assert.Equal("using UnityEngine.Scripting;\n", Generate(typeof(FacadeModel.Shelf)));
        }
    }
}
