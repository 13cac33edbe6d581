/*
 * Contract for generators that each return one block of generated C# text.
 */
namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces
{
    public interface ICodeGenerator
    {
        string Generate();
    }
}
