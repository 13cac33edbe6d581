using System;
using System.Linq;

namespace Sellerix.ByteParser.IL2CppStubGenerator.Helpers
{
    /// <summary>
    /// Turns runtime types into C# source spellings for the generated files.
    /// </summary>
    public static class TypeNameHelper
    {
        /// <summary>
        /// Only exact matches map to a keyword; nullable and array forms are handled by the
        /// callers.
        /// </summary>
        private static bool TryConvertToCommonCSharpTypeName(
            Type targetType,
            out string name)
        {
            name = null;

            //https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/built-in-types

            if      (targetType == typeof(bool))    name = "bool";
            if      (targetType == typeof(byte))    name = "byte";
            if      (targetType == typeof(sbyte))   name = "sbyte";
            if      (targetType == typeof(short))   name = "short";
            if      (targetType == typeof(ushort))  name = "ushort";
            if      (targetType == typeof(int))     name = "int";
            if      (targetType == typeof(uint))    name = "uint";
            if      (targetType == typeof(long))    name = "long";
            if      (targetType == typeof(ulong))   name = "ulong";
            if      (targetType == typeof(char))    name = "char";
            if      (targetType == typeof(string))  name = "string";
            if      (targetType == typeof(decimal)) name = "decimal";
            if      (targetType == typeof(float))   name = "float";
            if      (targetType == typeof(double))  name = "double";

            return name != null;
        }

        private static string GetCSharpArrayTypeIdentifier(Type targetType)
        {
            if (!IsArrayType(targetType,
                             out var arrayBottomType,
                             out var arrayBrackets))
            {
                return string.Empty;
            }

            // For int[,][] the bottom type is int and the suffix is "[,][]", giving "int[,][]".
            return GetCSharpTypeIdentifier(arrayBottomType) + arrayBrackets;
        }

        public static string GetCSharpTypeIdentifier(Type targetType)
        {
            if (targetType.IsArray)
            {
                return GetCSharpArrayTypeIdentifier(targetType);
            }

            // Nested types use '+' in FullName; C# source needs '.'.
            var escapedTypeName = targetType.FullName.Replace('+', '.');
            if (!targetType.IsGenericType)
            {
                return TryConvertToCommonCSharpTypeName(targetType, out var convertedName) // Проверяем, нет ли для данного типа встроенного псевдонима C#
                               ? convertedName                               // Если есть, возвращаем его
                               : escapedTypeName;                           // Если нет - полное имя типа (включая namespace, полезно для избежания коллизий)
            }

            // Generic типы должны быть сконструированы - у них все GenericParametes должны быть интероперабельными!
            if (!targetType.IsConstructedGenericType)
                throw new ArgumentException("Should be closed type", nameof(targetType));

            var underlyingType = Nullable.GetUnderlyingType(targetType);
            if (underlyingType != null)             // Проверяем, не является ли данный Generic тип Nullable
            {
                return GetCSharpTypeIdentifier(underlyingType) + "?"; // Если является, то это нам не нужно указывать другие типы для Generic - они указываются в underlyingType
            }

            // For Dictionary<string, int[]> this yields
            // "System.Collections.Generic.Dictionary<string, int[]>"; the backtick arity suffix is
            // cut off.
            return escapedTypeName.Substring(0,        // Возьмем имя класса без аргументов в угловых скобках
                                             escapedTypeName.IndexOf('`')) +     // Все до первого знака `
                   '<' +
                   string.Join(", ",  // Объединяем в строку
                               targetType.GetGenericArguments().Select(GetCSharpTypeIdentifier)) +     // Все аргументы типа
                   '>';
        }

        /// <summary>
        /// Builds a format string with one placeholder per generic parameter, for example
        /// "X.EnumDataType&lt;{0}&gt;", to be filled by string.Format.
        /// </summary>
        public static string GetStringFormatForGenericType(Type targetType)
        {
            var fullName = targetType.FullName.Replace('+', '.');

            if (!targetType.IsGenericType || targetType.IsConstructedGenericType)
                throw new ArgumentException("Should be open generic type", nameof(targetType));

            return
                fullName.Substring(0,        // Возьмем имя класса без аргументов в угловых скобках
                                   fullName.IndexOf('`'))  +  // Все до первого знака `
                "<"+
                string.Join(", ",  // Объединяем в строку
                            Enumerable.Range(0, targetType.GetGenericArguments().Length).Select(n=>$"{{{n}}}")) +     // Плейсхолдеры формата для каждого аргумента типа
                ">";

        }

        /// <summary>
        /// Makes an identifier fragment: List&lt;int[]&gt; becomes
        /// "System_Collections_Generic_Listint_array", so distinct types can still collide.
        /// </summary>
        public static string GetEscapedTypeIdentifier(Type targetType) =>
            GetCSharpTypeIdentifier(targetType)
                .Replace("<","").Replace(">","").Replace("[","_array").Replace("?","_nullable").Replace("]","").Replace(" ","").Replace(",","").Replace(".","_");


        /// <summary>
        /// Recurses through jagged arrays, outermost rank first, matching how C# writes the
        /// brackets.
        /// </summary>
        internal static bool IsArrayType(Type arrayType, out Type arrayBottomType, out string arrayBrackets)
        {
            arrayBrackets = string.Empty;
            arrayBottomType = null;
            if (!arrayType.IsArray) return false;

            string elementArrayBrackets = null;


            if (arrayType.GetElementType().IsArray)
            {
                IsArrayType(arrayType.GetElementType(), out arrayBottomType, out elementArrayBrackets);
            }
            else
            {
                arrayBottomType = arrayType.GetElementType();
            }


            // Rank 2 gives one comma, "[,]"; rank 1 gives "[]".
            arrayBrackets = $"[{new string(',', arrayType.GetArrayRank()-1)}]{elementArrayBrackets}";

            return true;
        }
    }
}
