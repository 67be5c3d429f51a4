using System;
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.Common
{
    public interface IBackOfficeServer
    {
        List<AbstractDocument> GetDocuments(IEnumerable<Guid> documentIds);

        // Product id -> cost of one main unit, fixed when the document was processed
        Dictionary<Guid, decimal> GetFixedCosts(Guid documentId);

        // Product id -> amount and sum in the store at the date, without the given document
        Dictionary<Guid, (decimal Amount, decimal Sum)> GetBookRemains(Store store, DateTime date, Guid excludedDocumentId);
    }

    public static class BackOfficeServer
    {
        // Set by the hosting program at its start
        public static IBackOfficeServer Instance { get; set; }
    }
}
