/*
 * Contract for choosing the code generator that handles a given reflected type.
 */
using System;

namespace Sellerix.ByteParser.IL2CppStubGenerator.CodeGenerators.Interfaces
{
    public interface ICodeGeneratorsFactory
    {
        ICodeGenerator GetDatatypeGenerator(Type targetType);
    }
}
