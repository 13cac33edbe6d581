/*
 * Writes one C# file with a generated data-type class per collected type, grouped into up to four
 * namespaces under a base namespace: enums, nullables, arrays, and a generic group for DTOs,
 * tuples, vectors, ranges, lists and dictionaries. Each group is filtered from the same input and
 * handed to GenerateDatatypesInNamespace, which asks the factory for a generator per type and
 * appends its text. A type matching no filter is not emitted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces;
using Sellerix.Types.Interfaces;
using Sellerix.Types.Structs;

namespace Sellerix.ByteParser.IL2CppStubGenerator
{
    public static class DatatypesGenerator
    {
        public static void Generate(
            IEnumerable<Type> typesNeedDataTypes,
            ICodeGeneratorsFactory generatorsFactory,
            string baseNamespace,
            string filePath)
        {
            var fileContent = new StringBuilder();
            // Generated classes name their bases by full type name, so only this directive is
            // needed, for [Preserve].
            fileContent.Append("using UnityEngine.Scripting;\n");

            // Each group is filtered separately, so the filters must not overlap: a type that
            // matched two would be emitted twice, with duplicate class names.
            GenerateDatatypesInNamespace(baseNamespace + ".ByteParser.EnumDataTypes",
                                         typesNeedDataTypes.Where(type => type.IsEnum),
                                         fileContent,
                                         generatorsFactory);
            // A nullable enum is not IsEnum, so it lands only in this group.
            GenerateDatatypesInNamespace(baseNamespace + ".ByteParser.NullableDataTypes",
                                         typesNeedDataTypes.Where(type => Nullable.GetUnderlyingType(type) != null),
                                         fileContent,
                                         generatorsFactory);
            // No other filter admits arrays, so arrays of nullables, tuples or enums all land
            // here.
            GenerateDatatypesInNamespace(baseNamespace + ".ByteParser.ArrayDataTypes",
                                         typesNeedDataTypes.Where(type => type.IsArray),
                                         fileContent,
                                         generatorsFactory);

            // The tuple test works on the full type name prefix, so both reference tuples and
            // value tuples of any arity land here; arrays of them stay in the array group.
            GenerateDatatypesInNamespace(baseNamespace + ".ByteParser.GenericDataTypes",
                                         typesNeedDataTypes.Where(type => typeof(IBaseDTO).IsAssignableFrom(type) ||
                                                                          (!type.IsArray && (type.FullName.StartsWith("System.Tuple") ||
                                                                                             type.FullName.StartsWith("System.ValueTuple"))) ||
                                                                          typeof(IVector2).IsAssignableFrom(type) ||
                                                                          typeof(IRange).IsAssignableFrom(type) ||
                                                                          (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) ||
                                                                                                  type.GetGenericTypeDefinition() == typeof(List<>)))),
                                         fileContent,
                                         generatorsFactory);
            // Nothing is written until every group is generated, so a generator exception leaves
            // any earlier file untouched; otherwise the file is replaced.
            File.WriteAllText(filePath, fileContent.ToString());
        }

        /// <summary>
        /// Wraps one group in a namespace block, or appends nothing for an empty group.
        /// </summary>
        private static void GenerateDatatypesInNamespace(
            string @namespace,
            IEnumerable<Type> types,
            StringBuilder fileContent,
            ICodeGeneratorsFactory generatorsFactory)
        {
            // types is a lazy Where, so Any and the loop each enumerate the source and re-run the
            // filter.
            if (!types.Any()) return;
            fileContent.Append("namespace " + @namespace + "\n{\n");

            foreach (var type in types)
            {
                // A type the factory rejects throws here and aborts the whole file.
                fileContent.Append(generatorsFactory.GetDatatypeGenerator(type).Generate());
            }

            fileContent.Append("}\n");
        }
    }
}
