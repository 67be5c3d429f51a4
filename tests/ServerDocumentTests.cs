using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Stubs;
using Brarovo.UI.PrintTemplates.Core.Providers;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Documents.Disassemble;
using Brarovo.UI.PrintTemplates.Models.Documents.Transformation;
using Xunit;

namespace Brarovo.PrintTemplates.Tests
{
    // The server instance is static: every test that sets it stays in this class.
    public class ServerDocumentTests
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 1);
        private readonly InMemoryBackOfficeServer server = new InMemoryBackOfficeServer();
        private readonly Store from = new Store { Name = "Main", DepartmentEntity = new DepartmentEntity { Name = "Center" } };
        private readonly Store to = new Store { Name = "Kitchen" };
        private readonly Product carcass = new Product { Name = "Carcass" };

        public ServerDocumentTests()
        {
            BackOfficeServer.Instance = server;
        }

        private T AddProductionDocument<T>(decimal amount) where T : ProductionDocument, new()
        {
            var document = new T { DocumentNumber = "0042", DateIncoming = Day, Conception = new Conception { Name = "Grill" }, Comment = "weekly", StoreFrom = from, StoreTo = to, Product = carcass, Amount = amount };
            foreach (var (name, lineAmount, sum) in new[] { ("Ham", 3m, 900m), ("Ribs", 2m, 250m) })
            {
                var product = new Product { Name = name };
                document.DocItems.Add(new IncomingDocumentItem(Guid.NewGuid(), document.DocItems.Count, product, null, 1m, lineAmount, null, Guid.Empty));
                server.AddTransaction(document.Id, Day, to, product, lineAmount, sum);
            }
            server.AddTransaction(document.Id, Day, from, carcass, -amount, -1150m);
            server.AddDocument(document);
            return document;
        }

        private static BaseModelDocumentItem AssertProductionDocument(ModelProductionDocumentProperties properties, IEnumerable<BaseModelDocumentItem> items)
        {
            Assert.Equal(("0042", Day, "Grill", "weekly", "Main", "Kitchen"), (properties.Number, properties.Date, properties.Conception.Name, properties.Comment, properties.StoreFrom.Name, properties.StoreTo.Name));
            Assert.Equal(new[] { ("Ham", "Center", 3m, 300m, 900m), ("Ribs", "Center", 2m, 125m, 250m) },
                items.Select(item => (item.Product.Name, item.Product.Department.Name, item.Amount, item.Price, item.SumTotal)));
            Assert.Equal(1150m, properties.SumTotal);
            Assert.Equal(("Carcass", 1150m), (properties.ProductInfo.Product.Name, properties.ProductInfo.SumTotal));
            return properties.ProductInfo;
        }

        [Fact]
        public void DisassemblyLoadedFromTheServerCarriesLinesWithFixedCosts()
        {
            var document = AddProductionDocument<DisassembleDocument>(5m);
            var provider = new DisassembleDocumentDataProvider();

            provider.GetDataFromServer(new[] { document.Id });

            var model = (ModelDisassemble)provider.ConvertToModels().Single();
            var productInfo = AssertProductionDocument(model.Properties, model.Items);
            Assert.Equal((5m, 230m), (productInfo.Amount, productInfo.Price));
        }

        [Fact]
        public void TransformationLoadedFromTheServerCarriesLinesWithFixedCosts()
        {
            var document = AddProductionDocument<TransformationDocument>(4m);
            var provider = new TransformationDocumentDataProvider();

            provider.GetDataFromServer(new[] { document.Id });

            var model = (ModelTransformation)provider.ConvertToModels().Single();
            var productInfo = AssertProductionDocument(model.Properties, model.Items);
            Assert.Equal((4m, 287.5m), (productInfo.Amount, productInfo.Price));
        }

        [Fact]
        public void TransformationOfNoAmountCostsNothingForOneAndOtherKindsGiveNoModel()
        {
            var document = AddProductionDocument<TransformationDocument>(0m);
            var disassembly = AddProductionDocument<DisassembleDocument>(5m);
            var provider = new TransformationDocumentDataProvider();

            provider.GetDataFromServer(new[] { document.Id, disassembly.Id });

            var model = (ModelTransformation)provider.ConvertToModels().Single();
            Assert.Equal(0m, AssertProductionDocument(model.Properties, model.Items).Price);
        }
    }
}
