/*
 * Small helpers. GetOrDefault falls back to a given value for missing keys. AsSequence wraps one
 * item in a one-element array. JoinWithComma joins with ", " and gives an empty string for no
 * items.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
    public static class CommonExtensions
    {
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
            => dictionary.TryGetValue(key, out var value) ? value : defaultValue;

        public static IEnumerable<T> AsSequence<T>(this T item) => new[] { item };

        public static string JoinWithComma(this IEnumerable<string> items) => string.Join(", ", items);
    }
}

namespace Brarovo.Framework.Common.Currency
{
    public static class CurrencyHelper
    {
        /// <summary>
        /// Two decimals, halves away from zero: 2.345 becomes 2.35 and -2.345 becomes -2.35.
        /// </summary>
        public static decimal MoneyPrecisionMoneyRound(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
    }
}
