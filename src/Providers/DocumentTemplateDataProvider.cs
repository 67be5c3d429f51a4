/*
 * Loads documents from the back-office server by id and passes each one, with its own fixed-cost
 * table, to a subclass hook that builds the template records. The hook runs once per document,
 * always with a one-element list. Subclasses use the two helpers in order: first turn incoming
 * items into records priced from the cost table, then copy each record's product, amount and costs
 * into a model item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public abstract class DocumentTemplateDataProvider<TRecord, TProperties> : TemplateDataProvider<TRecord, TProperties>
    {
        protected DocumentTemplateDataProvider(List<TRecord> items, TProperties properties)
            : base(items, properties)
        {
        }

        public void GetDataFromServer(IEnumerable<Guid> documentIds)
        {
            var server = BackOfficeServer.Instance;
            // Fixed costs are fetched per document, so each hook call sees only that document's
            // costs.
            foreach (var document in server.GetDocuments(documentIds))
            {
                OnGetDataFromServer(new List<AbstractDocument> { document }, server.GetFixedCosts(document.Id));
            }
        }

        protected abstract void OnGetDataFromServer(List<AbstractDocument> serverRecords, Dictionary<Guid, decimal> costs);

        protected IEnumerable<IncomingDocumentRecord> ConvertServerItemsToUiItems(IEnumerable<IncomingDocumentItem> items, Dictionary<Guid, decimal> costs)
        {
            // The projection is lazy, so costs are looked up when the result is enumerated, not
            // when this method returns.
            return items.Select(item =>
            {
                var record = new IncomingDocumentRecord(item);
                // A product missing from the cost table is priced at zero, which also makes its
                // whole cost zero.
                record.CostForOne = costs.GetOrDefault(item.Product.Id, 0m);
                // For example, a unit cost of 2.5 and an amount of 3 give 7.5 before
                // money-precision rounding.
                record.CostWhole = CurrencyHelper.MoneyPrecisionMoneyRound(record.CostForOne * record.Amount);
                return record;
            });
        }

        protected void FillDocumentItemByProduct(BaseModelDocumentItem item, IncomingDocumentRecord record, DepartmentEntity department)
        {
            item.Product = record.Product.ToModelProduct(record.ProductSize, department);
            item.Amount = record.Amount;
            item.Price = record.CostForOne;
            item.SumTotal = record.CostWhole;
        }
    }
}
