// Stands in for the back office server, which is not part of this library: it keeps documents and
// a journal of stock transactions in memory and computes every answer from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Data;

namespace Brarovo.Stubs
{
    public class InMemoryBackOfficeServer : IBackOfficeServer
    {
        private class StockTransaction
        {
            public Guid DocumentId;
            public DateTime Date;
            public Store Store;
            public Product Product;
            public decimal Amount;
            public decimal Sum;
        }

        private readonly List<AbstractDocument> documents = new List<AbstractDocument>();
        private readonly List<StockTransaction> journal = new List<StockTransaction>();

        public void AddDocument(AbstractDocument document)
        {
            documents.Add(document);
        }

        public void AddTransaction(Guid documentId, DateTime date, Store store, Product product, decimal amount, decimal sum)
        {
            journal.Add(new StockTransaction { DocumentId = documentId, Date = date, Store = store, Product = product, Amount = amount, Sum = sum });
        }

        public List<AbstractDocument> GetDocuments(IEnumerable<Guid> documentIds)
        {
            return documentIds.SelectMany(id => documents.Where(document => document.Id == id)).ToList();
        }

        public Dictionary<Guid, decimal> GetFixedCosts(Guid documentId)
        {
            return journal.Where(t => t.DocumentId == documentId)
                .GroupBy(t => t.Product.Id)
                .Where(g => g.Sum(t => t.Amount) != 0m)
                .ToDictionary(g => g.Key, g => g.Sum(t => t.Sum) / g.Sum(t => t.Amount));
        }

        public Dictionary<Guid, (decimal Amount, decimal Sum)> GetBookRemains(Store store, DateTime date, Guid excludedDocumentId)
        {
            return journal.Where(t => t.Store == store && t.Date <= date && t.DocumentId != excludedDocumentId)
                .GroupBy(t => t.Product.Id)
                .ToDictionary(g => g.Key, g => (g.Sum(t => t.Amount), g.Sum(t => t.Sum)));
        }
    }
}
