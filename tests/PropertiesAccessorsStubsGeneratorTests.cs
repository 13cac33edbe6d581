/*
 * Tests PropertiesAccessorsStubsGenerator on one class and one struct. It passes both owner types,
 * a filter that rejects the Refused property, the root namespace "Game", an output path, and a
 * flag for value-type owners. The tests then inspect the call lines written to the file.
 */
using System.IO;
using Xunit;

namespace AccessorModel
{
    /// <summary>
    /// Width and Height share the type int so that deduplication can be observed. Refused is the
    /// only long, so its absence proves the filter applies.
    /// </summary>
    public class Box
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string Label { get; set; }
        public long Refused { get; set; }
    }

    public struct Pin
    {
        public int X { get; set; }
    }
}

namespace Sellerix.ByteParser.IL2CppStubGenerator.Tests
{
    public class PropertiesAccessorsStubsGeneratorTests
    {
        /// <summary>
        /// generateForValueTypes decides whether the struct Pin contributes any lines.
        /// </summary>
        private static string Generate(bool generateForValueTypes)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Stubs.cs");
            PropertiesAccessorsStubsGenerator.Generate(new[] {typeof(AccessorModel.Box), typeof(AccessorModel.Pin)},
                                                       pi => pi.Name != nameof(AccessorModel.Box.Refused),
                                                       "Game",
                                                       path,
                                                       generateForValueTypes);
            return File.ReadAllText(path);
        }

        [Fact]
        public void WritesOneLinePerOwnerAndPropertyType()
        {
            var stubs = Generate(true);

            Assert.Contains("namespace Game.PropertyAccessorsStubs", stubs);
            // Exactly one line ends with the Box/int call even though Box has two int properties.
            // So lines are keyed by owner and property type, not by property.
            Assert.Single(stubs.Split('\n'), line => line.EndsWith("Il2CppCodeGenInject<AccessorModel.Box, int>();"));
            Assert.Contains("Il2CppCodeGenInject<AccessorModel.Box, string>();", stubs);
            // The check covers the whole text, so "long" must not appear anywhere in the file.
            Assert.DoesNotContain("long", stubs);
            // Struct owners get the Il2CppCodeGenInjectStruct call instead of Il2CppCodeGenInject.
            Assert.Contains("Il2CppCodeGenInjectStruct<AccessorModel.Pin, int>();", stubs);
        }

        [Fact]
        public void LeavesValueTypeOwnersOutUnlessAsked()
        {
            var stubs = Generate(false);

            Assert.Contains("Il2CppCodeGenInject<AccessorModel.Box, int>();", stubs);
            // With the flag off, Pin must be absent from the whole file, while class owners are
            // still written.
            Assert.DoesNotContain("Pin", stubs);
        }
    }
}
