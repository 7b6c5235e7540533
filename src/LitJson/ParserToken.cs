/*
 * Internal enum of grammar symbols for a JSON parser.
 */
using System;


namespace LitJson
{
    internal enum ParserToken {
        /// <summary>
        /// Starting at 0x10000 places every member above the range of any char value.
        /// </summary>
        None = 0x10000,

        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        End,
        Epsilon
    }
}
