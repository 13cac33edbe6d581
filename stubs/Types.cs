// Stand-in for the maker's Sellerix.Types library: only the types that src/ uses.
namespace Sellerix.Types.Interfaces
{
    public interface IBaseDTO
    {
    }

    public interface IRange
    {
    }

    public interface IVector2
    {
    }
}

namespace Sellerix.Types.Structs
{
    public struct ColorType
    {
    }

    public struct Date
    {
    }

    public struct ImageType
    {
    }
}
