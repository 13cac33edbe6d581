// Stand-in for the maker's Sellerix.Storage library: only the types that src/ uses.
using System;

namespace Sellerix.Storage.Interfaces.Items
{
    public interface IBaseStorageItem
    {
    }
}

namespace Sellerix.Storage.Items.Attributes
{
    /// <summary>
    /// Marks a serialized property, beside [DataMember].
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataAttribute : Attribute
    {
    }
}
