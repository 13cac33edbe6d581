// Stand-in for the maker's Sellerix.ByteParser.DataTypes library: the base data type and the open
// generic bases that src/ names, each answering the type it serializes.
using System;
using System.Collections.Generic;

namespace Sellerix.ByteParser.DataTypes
{
    public abstract class BaseDataType
    {
        /// <summary>
        /// The type that this data type serializes.
        /// </summary>
        public abstract Type GetSourceType { get; }
    }

    public abstract class EnumDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T);
    }

    public abstract class RangeDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T);
    }

    public abstract class Vector2DataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T);
    }
}

namespace Sellerix.ByteParser.DataTypes.Array
{
    public abstract class GenericArrayDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T[]);
    }
}

namespace Sellerix.ByteParser.DataTypes.Array2D
{
    public abstract class BaseSimpleArray2DDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T[,]);
    }
}

namespace Sellerix.ByteParser.DataTypes.Nullable
{
    public abstract class SimpleNullableDataType<T> : BaseDataType where T : struct
    {
        public override Type GetSourceType => typeof(T?);
    }
}

namespace Sellerix.ByteParser.DataTypes.Generic.DTO
{
    public abstract class IBaseDTOValueDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(T);
    }
}

namespace Sellerix.ByteParser.DataTypes.Generic.List
{
    public abstract class ListStrongDataType<T> : BaseDataType
    {
        public override Type GetSourceType => typeof(List<T>);
    }
}

namespace Sellerix.ByteParser.DataTypes.Generic
{
    public abstract class DictionaryStrongDataType<TKey, TValue> : BaseDataType
    {
        public override Type GetSourceType => typeof(Dictionary<TKey, TValue>);
    }
}
