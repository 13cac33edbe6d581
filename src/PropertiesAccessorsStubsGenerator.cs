/*
 * Writes a C# file whose one preserved, non-optimised method calls a generic stub helper once per
 * distinct pair of owner type and property type found among the given types' instance properties.
 * A fixed header and footer frame the calls, with the namespace substituted into the header, and
 * reference-type owners use the class template. The text is assembled in memory and written in one
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;

namespace Sellerix.ByteParser.IL2CppStubGenerator
{
    public static class PropertiesAccessorsStubsGenerator
    {
        /// <summary>
        /// Passed through AppendFormat, hence the doubled braces; FileEndTemplate is appended
        /// plainly and keeps single braces.
        /// </summary>
        private const string FileStartTemplate =
@"using System.Runtime.CompilerServices;
using UnityEngine.Scripting;

namespace {0}.PropertyAccessorsStubs
{{
    internal class Il2cppPropertyWraperEmit
    {{
        [MethodImpl(MethodImplOptions.NoOptimization)]
        [Preserve]
        private void Il2CppStub()
        {{
";
        private const string FileEndTemplate =
@"        }
    }
}
";
        private const string ClassPropertyMethodBodyTemplate =
@"            Sellerix.ByteParser.IL2CppStubGenerator.Helper.PropertyInfoHelperIL2CppStubs.Il2CppCodeGenInject<{0}, {1}>();
";
        private const string StructPropertyMethodBodyTemplate =
@"            Sellerix.ByteParser.IL2CppStubGenerator.Helper.PropertyInfoHelperIL2CppStubs.Il2CppCodeGenInjectStruct<{0}, {1}>();
";

        /// <summary>
        /// Value-type owners get their lines, from the struct template, only when
        /// generateForValueTypes is true.
        /// </summary>
        public static void Generate(IEnumerable<Type> serializableTypes,
                                    Func<PropertyInfo, bool> shouldGenerateAccessor,
                                    string @namespace,
                                    string filePath,
                                    bool generateForValueTypes = false)
        {
            var fileContent = new StringBuilder();

            fileContent.AppendFormat(FileStartTemplate, @namespace);

            // Keyed by owner and property type, so Foo with int A and int B yields one <Foo, int>
            // call.
            var visitedPairs = new HashSet<(Type, Type)>();
            foreach (var type in serializableTypes)
            {
                if (type.IsValueType && !generateForValueTypes) continue;
                var template = type.IsValueType ? StructPropertyMethodBodyTemplate : ClassPropertyMethodBodyTemplate;
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    // A pair is recorded only after the predicate accepts a property, so a
                    // rejected property does not block another of the same type on the same owner.
                    if (visitedPairs.Contains((type, property.PropertyType)) || !shouldGenerateAccessor(property)) continue;

                    visitedPairs.Add((type, property.PropertyType));
                    // Both arguments are full C# names, e.g. Il2CppCodeGenInject<Ns.Foo, int?>.
                    fileContent.AppendFormat(template,
                                             TypeNameHelper.GetCSharpTypeIdentifier(type),
                                             TypeNameHelper.GetCSharpTypeIdentifier(property.PropertyType));
                }
            }
            fileContent.Append(FileEndTemplate);

            File.WriteAllText(filePath, fileContent.ToString());
        }
    }
}
