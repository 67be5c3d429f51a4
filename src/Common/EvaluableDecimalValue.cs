/*
 * Wraps an optional decimal; GetNullableDecimal yields null both for a missing wrapper and for a
 * wrapper holding null.
 */
namespace Brarovo.Common
{
    public class EvaluableDecimalValue
    {
        public EvaluableDecimalValue(decimal? value)
        {
            Value = value;
        }

        public decimal? Value { get; }

        public static decimal? GetNullableDecimal(EvaluableDecimalValue value) => value?.Value;
    }
}
