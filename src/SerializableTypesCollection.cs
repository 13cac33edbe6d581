/*
 * Scans assemblies once, in the constructor, for types assignable to a base serialization type
 * and, through their attributed properties, for types still needing a generated data type.
 * Concrete BaseDataType subclasses met in the same pass are instantiated to learn which source
 * types already have one, and those leave the pending set. Skip types and a skipped namespace keep
 * built-ins and unwanted types out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Sellerix.ByteParser.DataTypes;
using Sellerix.ByteParser.IL2CppStubGenerator.Helpers;
using Sellerix.Storage.Interfaces.Items;
using Sellerix.Storage.Items.Attributes;
using Sellerix.Types.Interfaces;
using Sellerix.Types.Structs;

namespace Sellerix.ByteParser.IL2CppStubGenerator
{
    public class SerializableTypesCollection
    {
        /// <summary>
        /// Matched with string.Contains, so any namespace containing this text is skipped; a null
        /// value makes Contains throw.
        /// </summary>
        private readonly string SkipNameSpace;
        private readonly HashSet<Type> BaseSerializationTypes;
        private readonly HashSet<Type> SerializationAttributeTypes;
        private readonly HashSet<Type> SkipTypes;
        public IEnumerable<Type> SerializableTypes => _baseSerializationTypesImplementation;
        public IEnumerable<Type> TypesNeedDatatype => _typesNeedDatatype;

        /// <summary>
        /// Every scanned non-open-generic type assignable to a base serialization type, interfaces
        /// and abstract types included.
        /// </summary>
        private readonly HashSet<Type> _baseSerializationTypesImplementation = new HashSet<Type>();
        /// <summary>
        /// Pending types; a data type found later removes its source type and one found earlier
        /// blocks the add, so scan order does not matter.
        /// </summary>
        private readonly HashSet<Type> _typesNeedDatatype = new HashSet<Type>();
        private readonly HashSet<Type> _datatypes = new HashSet<Type>();
        private readonly HashSet<Type> _typesWithDatatypes = new HashSet<Type>();

        public readonly HashSet<Type> DefaultBaseSerializationTypes = new HashSet<Type>
        {
            typeof(IBaseDTO),
            typeof(IBaseStorageItem),
        };
        /// <summary>
        /// Matched by exact attribute type, so subclasses of these attributes do not count.
        /// </summary>
        public readonly HashSet<Type> DefaultSerializationAttributeTypes = new HashSet<Type>
        {
            typeof(DataMemberAttribute),
            typeof(DataAttribute),
        };

        /// <summary>
        /// Shared by all instances given no typesToSkip; anything absent, such as char, decimal or
        /// ColorType[,], counts as needing a data type.
        /// </summary>
        private static readonly HashSet<Type> DefaultSkipTypes = new HashSet<Type>
        {
            typeof(bool),
            typeof(int),
            typeof(uint),
            typeof(byte),
            typeof(sbyte),
            typeof(short),
            typeof(ushort),
            typeof(long),
            typeof(ulong),
            typeof(float),
            typeof(double),
            typeof(string),
            typeof(ColorType),
            typeof(Date),
            typeof(Guid),
            typeof(ImageType),
            typeof(bool?),
            typeof(int?),
            typeof(uint?),
            typeof(byte?),
            typeof(sbyte?),
            typeof(short?),
            typeof(ushort?),
            typeof(long?),
            typeof(ulong?),
            typeof(float?),
            typeof(double?),
            typeof(ColorType?),
            typeof(Date?),
            typeof(bool[]),
            typeof(int[]),
            typeof(uint[]),
            typeof(byte[]),
            typeof(sbyte[]),
            typeof(short[]),
            typeof(ushort[]),
            typeof(long[]),
            typeof(ulong[]),
            typeof(float[]),
            typeof(double[]),
            typeof(string[]),
            typeof(ColorType[]),
            typeof(Date[]),
            typeof(bool[,]),
            typeof(int[,]),
            typeof(uint[,]),
            typeof(byte[,]),
            typeof(sbyte[,]),
            typeof(short[,]),
            typeof(ushort[,]),
            typeof(long[,]),
            typeof(ulong[,]),
            typeof(float[,]),
            typeof(double[,]),
            typeof(string[,]),
        };

        /// <summary>
        /// Scanning runs inside the constructor; a null argument picks the default set, a supplied
        /// one is copied into a new set.
        /// </summary>
        public SerializableTypesCollection(
            string skipNameSpace,
            IEnumerable<Assembly> assembliesToCheck,
            IEnumerable<Type> baseSerializationDataTypes = null,
            IEnumerable<Type> serializationAttributeTypes = null,
            IEnumerable<Type> typesToSkip = null)
        {
            SkipTypes = typesToSkip != null ? new HashSet<Type>(typesToSkip) : DefaultSkipTypes;
            BaseSerializationTypes = baseSerializationDataTypes != null
                                             ? new HashSet<Type>(baseSerializationDataTypes)
                                             : DefaultBaseSerializationTypes;
            SerializationAttributeTypes = serializationAttributeTypes != null
                                                  ? new HashSet<Type>(serializationAttributeTypes)
                                                  : DefaultSerializationAttributeTypes;
            SkipNameSpace = skipNameSpace;
            CollectAllTypes(assembliesToCheck);
        }

        /// <summary>
        /// True when type equals, derives from or implements any base type, so with the defaults a
        /// struct implementing IBaseDTO qualifies.
        /// </summary>
        public bool IsOneOfBaseSerializationTypes(Type type) =>
            BaseSerializationTypes.Any(t => t.IsAssignableFrom(type));

        public bool IsOneOfSerializationAttributes(CustomAttributeData attributeData) =>
            SerializationAttributeTypes.Any(attributeData.AttributeType.Equals);

        /// <summary>
        /// visitedTypes is shared across the whole pass, so each type's properties are walked at
        /// most once.
        /// </summary>
        private void CollectAllTypes(IEnumerable<Assembly> assembliesToCheck)
        {
            // Если какой-то тип не может прогрузиться с помощью метода GetTypes (темповая или генерируемая сборка, Unity пакет или обфусцированная), то этот тип можно пропустить
            IEnumerable<Type> GetTypesSafe(Assembly assembly)
            {
                // ReflectionTypeLoadException still carries the loaded types, with null for failed
                // ones; any other failure drops the assembly.
                try
                {
                    return assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(type => type != null);
                }
                catch
                {
                    return Array.Empty<Type>();
                }
            }

            var visitedTypes = new HashSet<Type>();
            foreach (var type in assembliesToCheck.SelectMany(GetTypesSafe))
            {
                if (type.Namespace != null && type.Namespace.Contains(SkipNameSpace))
                {
                    continue;
                }
                // пропускаем для описателей типов generic типы (generic класса, к примеру)
                if (type.ContainsGenericParameters) continue;

                // Walked with checkValueType true, so the type itself becomes pending only if it
                // is a value type: a DTO struct is added, a DTO class is not.
                if (IsOneOfBaseSerializationTypes(type))
                {
                    _baseSerializationTypesImplementation.Add(type);
                    CheckPropertiesRecursive(type, true);
                }

                // Activator.CreateInstance needs a public parameterless constructor, else it
                // throws; the _datatypes check stops a type seen twice being created again.
                if (typeof(BaseDataType).IsAssignableFrom(type) && !type.IsAbstract && !_datatypes.Contains(type))
                {
                    var targetType = ((BaseDataType)Activator.CreateInstance(type)).GetSourceType;
                    _datatypes.Add(type);
                    _typesWithDatatypes.Add(targetType);
                    _typesNeedDatatype.Remove(targetType);
                }
            }

            // Follows only attributed properties and recurses into the generic arguments of their
            // types, not the property types themselves; visitedTypes ends cycles.
            void CheckPropertiesRecursive(Type targetType, bool checkValueType)
            {
                if (visitedTypes.Contains(targetType)) return;
                visitedTypes.Add(targetType);

                // For generic arguments checkValueType is false, so Foo from a List<Foo> property
                // becomes pending even as a class.
                if (!checkValueType || targetType.IsValueType)
                {
                    if (!_typesWithDatatypes.Contains(targetType))
                    {
                        _typesNeedDatatype.Add(targetType);
                    }
                }

                foreach (var propertyInfo in targetType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    var propertyType = propertyInfo.PropertyType;
                    // A property typed as a base serialization type is ignored along with its
                    // generic arguments.
                    if (propertyInfo.CustomAttributes.Any(IsOneOfSerializationAttributes) && !IsOneOfBaseSerializationTypes(propertyType))
                    {
                        // An int property is skipped, while int[,,] or List<int> become pending,
                        // since only listed types and reference-element arrays are skipped.
                        if (!ShouldSkipType(propertyType) &&
                            !_typesWithDatatypes.Contains(propertyType))
                        {
                            _typesNeedDatatype.Add(propertyType);
                        }

                        // Non-generic and open types stop here; Dictionary<string, Foo> walks Foo,
                        // while string is filtered as a skip type.
                        if (!propertyType.IsConstructedGenericType) continue;

                        foreach (var genericArg in propertyType.GetGenericArguments()
                                                               .Where(t => !IsOneOfBaseSerializationTypes(t) && !ShouldSkipType(t)))
                        {
                            CheckPropertiesRecursive(genericArg, false);
                        }
                    }
                }
            }
        }

        private bool ShouldSkipType(Type type)
        {
            if (SkipTypes.Contains(type)) return true;
            // Any array of reference elements is skipped whatever its rank, so a class's Foo[] and
            // string[][] are skipped while a struct's Foo[] is kept.
            if (type.IsArray && !type.GetElementType().IsValueType) return true;
            return false;
        }
    }
}
