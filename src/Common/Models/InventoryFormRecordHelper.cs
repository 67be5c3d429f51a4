/*
 * Builds inventory form records in two passes. GetSecondStepRecords merges a document's items per
 * product and size. GetThirdStepRecords adds book remains and costs from
 * BackOfficeServer.Instance, preferring the fixed costs that GetFixedItemsCosts returns.
 * GetShortageSum and GetSurplusSum then total the negative and positive cost differences, with
 * money values rounded to two decimals by MoneyValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace Brarovo.Common.Models.Helpers
{
    public static class InventoryFormRecordHelper
    {
        public static IEnumerable<InventoryFormRecord> GetSecondStepRecords(IncomingInventory document)
        {
            // Entities do not override equality, so items merge only when they share the same
            // Product and ProductSize instances. For example, two ham items of 3 and 2 with
            // comments "a" and "" give FullAmount 5 and Info "a".
            return document.Items
                .GroupBy(item => (item.Product, item.ProductSize))
                .Select(group =>
                {
                    var product = group.Key.Product;
                    // The barcode is looked up by this first non-null container; when the
                    // product's Barcodes is null or lacks that container, no barcode is set.
                    var container = group.Select(item => item.Container).FirstOrDefault(c => c != null);
                    return new InventoryFormRecord
                    {
                        Product = product,
                        ProductSize = group.Key.ProductSize,
                        FullAmount = group.Sum(item => item.Amount),
                        Container = container,
                        ContainerCount = group.Sum(item => item.ContainerCount),
                        Info = group.Select(item => item.Comment).Where(comment => !string.IsNullOrEmpty(comment)).JoinWithComma(),
                        Barcode = container != null && product.Barcodes != null && product.Barcodes.TryGetValue(container, out var barcode)
                            ? new InventoryBarcode { BarcodeContainer = barcode }
                            : null
                    };
                });
        }

        public static Dictionary<Guid, decimal> GetFixedItemsCosts(Guid documentId)
        {
            return BackOfficeServer.Instance.GetFixedCosts(documentId);
        }

        public static IEnumerable<InventoryFormRecord> GetThirdStepRecords(Dictionary<Guid, decimal> fixedCosts, IEnumerable<InventoryFormRecord> records,
            DateTime date, Store store, Guid documentId)
        {
            // As an iterator, this fetches remains only when enumeration starts, and fetches again
            // on each new enumeration; records are changed in place as they are yielded.
            var remains = BackOfficeServer.Instance.GetBookRemains(store, date, documentId);
            foreach (var record in records)
            {
                var book = remains.GetOrDefault(record.Product.Id, default);
                // A fixed cost wins; otherwise cost is book sum over book amount, e.g. 8 units
                // worth 200 give 25. With FullAmount 6 this gives FullAdditionCount -2, SumBefore
                // 200, SumAfter 150 and FullAdditionCostPrice -50. A product missing from remains
                // gets (0, 0), so without a fixed cost its cost and sums are null.
                decimal? cost = fixedCosts.TryGetValue(record.Product.Id, out var fixedCost) ? fixedCost
                    : book.Amount != 0m ? book.Sum / book.Amount : null;

                record.BookCount = book.Amount;
                record.FullAdditionCount = record.FullAmount - book.Amount;
                record.CostPrice = new EvaluableDecimalValue(cost);
                record.SumBefore = MoneyValue(book.Amount * cost);
                record.SumAfter = MoneyValue(record.FullAmount * cost);
                record.FullAdditionCostPrice = MoneyValue(record.FullAdditionCount * cost);
                yield return record;
            }
        }

        public static decimal GetShortageSum(this IEnumerable<InventoryFormRecord> records, Func<bool> condition)
        {
            // The condition is checked before each record, and summing stops at the first false; a
            // null cost counts as zero. For additions of -50 and 20, shortage is 50 and surplus is
            // 20.
            return -records.TakeWhile(_ => condition()).Sum(record => Math.Min(record.FullAdditionCostPrice.Value ?? 0m, 0m));
        }

        public static decimal GetSurplusSum(this IEnumerable<InventoryFormRecord> records, Func<bool> condition)
        {
            return records.TakeWhile(_ => condition()).Sum(record => Math.Max(record.FullAdditionCostPrice.Value ?? 0m, 0m));
        }

        private static EvaluableDecimalValue MoneyValue(decimal? value)
        {
            return new EvaluableDecimalValue(value.HasValue ? CurrencyHelper.MoneyPrecisionMoneyRound(value.Value) : null);
        }
    }
}
