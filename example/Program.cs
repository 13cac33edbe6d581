/*
 * Defines a small model and a command-line entry point that passes this assembly to the generation
 * facade. The model is an enum, a DTO struct and a storage item whose [Data] properties use an
 * enum, the struct, a list, a dictionary, an array, a nullable and a value tuple. The facade
 * writes the stubs file and the datatypes file named by the two arguments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sellerix.ByteParser.IL2CppStubGenerator;
using Sellerix.Storage.Interfaces.Items;
using Sellerix.Storage.Items.Attributes;
using Sellerix.Types.Interfaces;

namespace Example
{
    public enum Rarity
    {
        Common,
        Rare,
    }

    public struct Price : IBaseDTO
    {
        [DataMember] public int Amount { get; set; }
        [DataMember] public Rarity? Discount { get; set; }
    }

    public class Item : IBaseStorageItem
    {
        [Data] public Rarity Rarity { get; set; }
        [Data] public Price Price { get; set; }
        [Data] public List<Price> History { get; set; }
        [Data] public Dictionary<string, Rarity> Tags { get; set; }
        [Data] public Rarity[] Drops { get; set; }
        [Data] public (int, Rarity) Pair { get; set; }
        /// <summary>
        /// Note carries neither [Data] nor [DataMember], unlike every other property declared here.
        /// </summary>
        public string Note { get; set; }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any argument count other than two prints the usage text and returns exit code 1
            // before anything is generated.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example <stubs file> <datatypes file>");
                return 1;
            }

            // Argument order matters: the first path receives the stubs and the second the
            // datatypes, as the usage text says.
            SimpleGenerationFacade.GenerateDatatypesAndPropertyAccessorsStubs(new[] {typeof(Program).Assembly}, args[0], args[1]);
            Console.WriteLine("wrote " + args[0] + " and " + args[1]);
            return 0;
        }
    }
}
