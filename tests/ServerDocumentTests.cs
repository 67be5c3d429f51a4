/*
 * Tests that the disassembly, transformation and inventory providers load documents by id from the
 * back office server and combine them with the costs and remains it reports. The constructor makes
 * the in-memory server the shared instance; each test then puts documents and journal transactions
 * into it and calls GetDataFromServer before ConvertToModels. Expected figures follow from that
 * server: a fixed cost is a product's summed sum over its summed amount within one document, and a
 * book remain sums the other documents' transactions up to the date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Stubs;
using Brarovo.UI.PrintTemplates.Core.Providers;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Documents.Disassemble;
using Brarovo.UI.PrintTemplates.Models.Documents.Inventory;
using Brarovo.UI.PrintTemplates.Models.Documents.Transformation;
using Xunit;

namespace Brarovo.PrintTemplates.Tests
{
    // The server instance is static: every test that sets it stays in this class.
    public class ServerDocumentTests
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 1);
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own server,
        /// stores and product.
        /// </summary>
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
                // Each output line enters the destination store with its own sum, giving fixed
                // costs of 900 / 3 = 300 for ham and 250 / 2 = 125 for ribs.
                server.AddTransaction(document.Id, Day, to, product, lineAmount, sum);
            }
            // The product leaves the source store with the total of both lines, 1150, so its fixed
            // cost is 1150 / amount; with an amount of 0 the in-memory server leaves the product
            // out of the fixed costs.
            server.AddTransaction(document.Id, Day, from, carcass, -amount, -1150m);
            server.AddDocument(document);
            return document;
        }

        private static BaseModelDocumentItem AssertProductionDocument(ModelProductionDocumentProperties properties, IEnumerable<BaseModelDocumentItem> items)
        {
            Assert.Equal(("0042", Day, "Grill", "weekly", "Main", "Kitchen"), (properties.Number, properties.Date, properties.Conception.Name, properties.Comment, properties.StoreFrom.Name, properties.StoreTo.Name));
            // Lines are expected to carry the source store's department (the destination has none)
            // and a sum of price × amount, such as 300 × 3 = 900.
            Assert.Equal(new[] { ("Ham", "Center", 3m, 300m, 900m), ("Ribs", "Center", 2m, 125m, 250m) },
                items.Select(item => (item.Product.Name, item.Product.Department.Name, item.Amount, item.Price, item.SumTotal)));
            // The header total is the sum of line totals, 900 + 250, and the product info keeps
            // 1150 even when its amount is 0.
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
            // 230 = 1150 / 5.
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
            // 287.5 = 1150 / 4.
            Assert.Equal((4m, 287.5m), (productInfo.Amount, productInfo.Price));
        }

        [Fact]
        public void TransformationOfNoAmountCostsNothingForOneAndOtherKindsGiveNoModel()
        {
            var document = AddProductionDocument<TransformationDocument>(0m);
            var disassembly = AddProductionDocument<DisassembleDocument>(5m);
            var provider = new TransformationDocumentDataProvider();

            // Both ids are loaded, but the transformation provider is expected to give one model,
            // leaving the disassembly out.
            provider.GetDataFromServer(new[] { document.Id, disassembly.Id });

            var model = (ModelTransformation)provider.ConvertToModels().Single();
            // With amount 0 the product has no fixed cost, and its price is expected as 0.
            Assert.Equal(0m, AssertProductionDocument(model.Properties, model.Items).Price);
        }

        /// <summary>
        /// Puts book remains dated a day before the inventory into the source store (10 beer for
        /// 1000, 5 wine for 1500, 8 juice for 400), builds the inventory, lets the caller add the
        /// inventory's own transactions through processed before the server stores it, then loads
        /// it and checks the header.
        /// </summary>
        private ModelInventory LoadInventory(Action<IncomingInventory> processed)
        {
            var (beer, wine, juice) = (new Product { Name = "Beer" }, new Product { Name = "Wine" }, new Product { Name = "Juice" });
            var box = new Container { Name = "Box", Count = 3m };
            server.AddTransaction(Guid.NewGuid(), Day.AddDays(-1), from, beer, 10m, 1000m);
            server.AddTransaction(Guid.NewGuid(), Day.AddDays(-1), from, wine, 5m, 1500m);
            server.AddTransaction(Guid.NewGuid(), Day.AddDays(-1), from, juice, 8m, 400m);
            var inventory = new IncomingInventory
            {
                DocumentNumber = "005500", DateIncoming = Day, Store = from, AccountShortage = new Account { Name = "Losses" }, AccountSurplus = new Account { Name = "Gains" },
                Items =
                {
                    new IncomingInventoryItem { Product = beer, Amount = 12m, Comment = "cellar" },
                    new IncomingInventoryItem { Product = wine, Amount = 4m },
                    new IncomingInventoryItem { Product = juice, Amount = 6m, Container = box, ContainerCount = 2m },
                    new IncomingInventoryItem { Product = juice, Amount = 2m }
                }
            };
            processed(inventory);
            server.AddDocument(inventory);
            var provider = new InventoryDocumentDataProvider();

            provider.GetDataFromServer(new[] { inventory.Id });

            var model = (ModelInventory)provider.ConvertToModels().Single();
            Assert.Equal(("005500", Day, "Main", "Losses", "Gains"), (model.Properties.Number, model.Properties.Date, model.Properties.DefaultStore.Name, model.Properties.ShortageAccount.Name, model.Properties.SurplusAccount.Name));
            return model;
        }

        /// <summary>
        /// Turns a count-and-sum pair into a tuple so several pairs fit one assertion.
        /// </summary>
        private static (decimal, decimal) CountSum(ModelInventoryItem.CountSumValue value) => (value.Count, value.Sum);

        [Fact]
        public void InventoryLoadedFromTheServerComparesCountsWithBookRemains()
        {
            var model = LoadInventory(inventory => { });

            // Surplus is beer's 2 extra at 100 = 200, shortage is wine's 1 missing at 300, and the
            // total is the counted sums 1200 + 1200 + 400 = 2800.
            Assert.Equal((300m, 200m, 2800m), (model.Properties.ShortageSum, model.Properties.SurplusSum, model.Properties.SumTotal));
            var (beer, wine, juice) = (model.Items[0], model.Items[1], model.Items[2]);
            Assert.Equal(("Beer", "Center", 100m, "cellar"), (beer.Product.Name, beer.Product.Department.Name, beer.CostPrice, beer.Comment));
            Assert.Equal(((12m, 1200m), (10m, 1000m), (2m, 200m), (0m, 0m)), (CountSum(beer.ActualRemain), CountSum(beer.ExpectedRemain), CountSum(beer.Excess), CountSum(beer.Shortage)));
            Assert.Equal(((4m, 1200m), (5m, 1500m), (0m, 0m), (1m, 300m)), (CountSum(wine.ActualRemain), CountSum(wine.ExpectedRemain), CountSum(wine.Excess), CountSum(wine.Shortage)));
            // Juice's two lines, 6 in two boxes of 3 and 2 loose, form one row that keeps the box
            // and container count and counts 6 + 2 = 8, the book count, so there is no shortage.
            Assert.Equal(("Box", 2m, (8m, 400m), (0m, 0m)), (juice.Container.Name, juice.ContainerCount, CountSum(juice.ActualRemain), CountSum(juice.Shortage)));
        }

        [Fact]
        public void ProcessedInventoryUsesItsFixedCost()
        {
            // The added transaction belongs to the inventory itself, 2 beer for 240; book remains
            // exclude it by id, while its fixed cost of 240 / 2 = 120 replaces the book cost of
            // 100.
            var model = LoadInventory(inventory => server.AddTransaction(inventory.Id, Day, from, inventory.Items[0].Product, 2m, 240m));

            var items = model.Items;
            Assert.Equal(240m, model.Properties.SurplusSum);
            // With cost 120 each beer sum is recounted: 12 × 120 = 1440, 10 × 120 = 1200 and 2 ×
            // 120 = 240, which is also the surplus.
            Assert.Equal((120m, (12m, 1440m), (10m, 1200m), (2m, 240m)), (items[0].CostPrice, CountSum(items[0].ActualRemain), CountSum(items[0].ExpectedRemain), CountSum(items[0].Excess)));
        }

        [Fact]
        public void BugFixCorrectsContainerAmountsOfOldInventoriesOnly()
        {
            var box = new Container { Count = 3m };
            var (old, later) = (new IncomingInventory { DocumentNumber = "005475" }, new IncomingInventory { DocumentNumber = "005476" });
            // Each inventory gets one line of 5 in two boxes of 3 before BugFixInventory runs on
            // it; the one numbered 005475 is expected to get 2 × 3 = 6, while 005476 keeps 5.
            foreach (var inventory in new[] { old, later })
            {
                inventory.Items.Add(new IncomingInventoryItem { Amount = 5m, Container = box, ContainerCount = 2m });
                inventory.BugFixInventory();
            }

            Assert.Equal((6m, 5m), (old.Items[0].Amount, later.Items[0].Amount));
        }
    }
}
