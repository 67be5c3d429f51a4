/*
 * Tests that each report data provider turns plain records and screen properties into printable
 * models: a header that carries the properties and items that carry the record values. Each test
 * builds records in memory, calls ConvertToModels, casts the models it expects and compares
 * several fields at once through tuples. Most reports give one model; the nomenclature provider
 * gives one card per data entry. The private classes implement the record and property interfaces
 * with plain settable properties, so a test sets only what it checks, and the members it leaves
 * unset show how the providers treat missing data such as null prices, absent dates or missing
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Models;
using Brarovo.Common.Models.Records;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Core.Providers;
using Brarovo.UI.PrintTemplates.Models.Reports.GoodsMove;
using Brarovo.UI.PrintTemplates.Models.Reports.MenuReport;
using Brarovo.UI.PrintTemplates.Models.Reports.Nomenclature;
using Brarovo.UI.PrintTemplates.Models.Reports.PriceTag;
using Brarovo.UI.PrintTemplates.Models.Reports.Trade;
using Xunit;

namespace Brarovo.PrintTemplates.Tests
{
    public class ReportProviderTests
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 1);

        private class MenuRecord : IMenuReportRecord
        {
            public ProductSizeKey ProductSizeKey { get; set; }
            public string ScheduleName { get; set; }
            public string SchedulePeriods { get; set; }
            public decimal Price { get; set; }
            public decimal NextPrice { get; set; }
            public DateTime? NextPriceDate { get; set; }
            public string DocumentNumber { get; set; }
        }

        /// <summary>
        /// One class serves both the menu and the price tag tests because it implements both
        /// property interfaces; each test sets only the members it then checks.
        /// </summary>
        private class ScreenProperties : IMenuReportProperties, IPriceTagProperties
        {
            public DateTime Date { get; set; }
            public ClientPriceCategory UserSelectedPriceCategory { get; set; }
            public DepartmentEntity SelectedDepartment { get; set; }
            public List<string> ScheduleNames { get; set; }
            public JurPerson JurPerson { get; set; }
            public DepartmentEntity DepartmentEntity { get; set; }
        }

        private class PriceTagRecord : IPriceTagRecord
        {
            public Product Product { get; set; }
            public ProductSize ProductSize { get; set; }
            public decimal? Price { get; set; }
        }

        private class NomenclatureData : INomenclatureItemData
        {
            public Product Product { get; set; }
            public ProductSize ProductSize { get; set; }
            public DepartmentEntity Department { get; set; }
            public IEnumerable<AllergenGroup> AllergenGroups { get; set; }
            /// <summary>
            /// Empty arrays by default, so an entry that sets no supplier or food value rows still
            /// passes empty sequences, while AllergenGroups has no default and stays null.
            /// </summary>
            public IEnumerable<SupplierInfoRecord> SupplierInfos { get; set; } = new SupplierInfoRecord[0];
            public IEnumerable<FoodValueRecord> FoodValueRecords { get; set; } = new FoodValueRecord[0];
        }

        /// <summary>
        /// Wraps the record in a one-element list, runs the goods-move provider with properties for
        /// the fixed day, the category Food and the given stores, checks that the single model's
        /// header carries them, with the stores compared in order by Id, and returns the model's
        /// only item; Single throws if more models or items come out.
        /// </summary>
        private static ModelGoodsMoveReportItem GoodsMoveItem(GoodsMoveRecord record, params Store[] stores)
        {
            var properties = new GoodsMoveReportProperties { DateFrom = Day, Category = new ProductCategory { Name = "Food" }, Stores = stores.ToList() };
            var report = (ModelGoodsMoveReport)new GoodsMoveReportDataProvider(new List<GoodsMoveRecord> { record }, properties).ConvertToModels().Single();
            Assert.Equal((Day, "Food"), (report.Properties.DateFrom, report.Properties.Category.Name));
            Assert.Equal(stores.Select(store => store.Id), report.Properties.Stores.Select(store => store.Id));
            return report.Items.Single();
        }

        [Fact]
        public void GoodsMoveReportCarriesFiguresAndTheDepartmentOfAllStores()
        {
            var department = new DepartmentEntity { Name = "Center" };
            var record = new GoodsMoveRecord
            {
                Product = new Product { Name = "Milk", MainUnit = new MeasureUnit { Name = "l" } },
                SalePrice = 90m,
                RemainsStart = new GoodsMoveRecord.DataContainer { Amount = 10m, Nds = 1m, Sum = 500m },
                Sale = new GoodsMoveRecord.DataContainer { Amount = 4m }
            };

            // Both stores share one department instance, so the item's product is expected to get
            // that department.
            var item = GoodsMoveItem(record, new Store { DepartmentEntity = department }, new Store { DepartmentEntity = department });

            Assert.Equal(("Milk", "Center", 90m, "l"), (item.Product.Name, item.Product.Department.Name, item.SalePrice, item.MainUnit.Name));
            Assert.Equal((10m, 1m, 500m), (item.RemainsStart.Amount, item.RemainsStart.Nds, item.RemainsStart.Sum));
            // Sale sets only Amount, so its unset Nds and Sum come through as the decimal default
            // 0.
            Assert.Equal((4m, 0m, 0m), (item.Sale.Amount, item.Sale.Nds, item.Sale.Sum));
            // Sections the record never sets are expected to be null in the item, not zero-filled.
            Assert.All(new[] { item.InventoryExcess, item.InventoryShortage, item.Invoice, item.RemainsEnd, item.Transfer, item.Writeoff }, Assert.Null);

            // The second store has a different department, so no single department applies and the
            // product's department is expected to be null.
            var mixed = GoodsMoveItem(record, new Store { DepartmentEntity = department }, new Store { DepartmentEntity = new DepartmentEntity() });
            Assert.Null(mixed.Product.Department);
        }

        [Fact]
        public void MenuReportCarriesPricesOutcomeAndTheIncludedGroup()
        {
            var included = new ProductGroup { Name = "Drinks", IncludeInReportExt = true };
            // Tea's direct parent group is not marked, but its grandparent has IncludeInReportExt
            // set, and the test expects that grandparent as the item's group; water's only group
            // is unmarked and has no parent, which gives null.
            var tea = new Product { Name = "Tea", Parent = new ProductGroup { Parent = included }, Category = new ProductCategory { Name = "Hot" } };
            var water = new Product { Name = "Water", Parent = new ProductGroup() };
            // Water has a next price but no next price date, and no entry in the product-to-output
            // dictionary given to the provider.
            var records = new List<IMenuReportRecord>
            {
                new MenuRecord { ProductSizeKey = new ProductSizeKey { Product = tea }, Price = 100m, NextPrice = 120m, NextPriceDate = Day, DocumentNumber = "12" },
                new MenuRecord { ProductSizeKey = new ProductSizeKey { Product = water }, Price = 50m, NextPrice = 70m }
            };
            var properties = new ScreenProperties { UserSelectedPriceCategory = new ClientPriceCategory { Name = "Staff" }, SelectedDepartment = new DepartmentEntity { Name = "Center" }, ScheduleNames = new List<string> { "Day" } };

            // The third argument maps products to their output text; only tea has one.
            var report = (ModelMenuReport)new MenuReportDataProvider(records, properties, new Dictionary<Product, string> { { tea, "200 ml" } }).ConvertToModels().Single();

            // The header takes its price category from UserSelectedPriceCategory, its department
            // from SelectedDepartment and its schedules from ScheduleNames.
            Assert.Equal(("Staff", "Center", "Day"), (report.Properties.PriceCategory.Name, report.Properties.Department.Name, report.Properties.Schedules.Single()));
            var first = report.Items[0];
            // Items are expected to carry the selected department on their product.
            Assert.Equal(("Tea", "Center", "Hot"), (first.Product.Name, first.Product.Department.Name, first.Category.Name));
            Assert.Equal((100m, 120m, Day, "12", "200 ml", "Drinks"), (first.Price, first.NextPrice, first.NextPriceDate, first.DocumentNumber, first.ProductOut, first.Group.Name));
            var second = report.Items[1];
            // Without a next price date the next price is expected as 0 although the record holds
            // 70, the date as DateTime.MaxValue, the missing output text as an empty string and
            // the unmarked group as null.
            Assert.Equal((0m, DateTime.MaxValue, string.Empty, null), (second.NextPrice, second.NextPriceDate, second.ProductOut, second.Group));
        }

        [Fact]
        public void NomenclatureCardsCarryAllergensGroupNutritionAndLists()
        {
            var box = new Container { Name = "Box" };
            // The cake has a unit weight multiplier of 2 and nutrition values that the card
            // scales; its one container, Box, is also the key of its only barcode.
            var cake = new Product
            {
                Name = "Cake",
                Parent = new ProductGroup { Name = "Desserts" },
                UnitWeightMultiplier = 2m,
                NutritionValue = new NutritionValue { FatAmount = 1.5m, FiberAmount = 0.5m, EnergyAmount = 30m },
                Containers = { box },
                NotNullableModifiers = { new ProductModifier { Name = "Cream" } },
                Barcodes = new Dictionary<Container, BarcodeContainer> { { box, new BarcodeContainer { Name = "4600000000017" } } }
            };
            // The second entry holds only a product with no group, size, allergens or barcodes, to
            // show what a card gets from missing data.
            var data = new[]
            {
                new NomenclatureData
                {
                    Product = cake,
                    ProductSize = new ProductSize { Name = "Slice" },
                    AllergenGroups = new[] { new AllergenGroup { Code = 7, Name = "Milk" }, new AllergenGroup { Code = 1, Name = "Gluten" } },
                    SupplierInfos = new[] { new SupplierInfoRecord { Product = cake, Supplier = new User { Name = "Baker" }, Price = 40m, Container = box } },
                    FoodValueRecords = new[] { new FoodValueRecord { Product = cake, Amount = 1m, Fat = 3m } }
                },
                new NomenclatureData { Product = new Product { Name = "Water" } }
            };
            var provider = new NomenclatureItemDataProvider(data);

            var cards = provider.ConvertToModels().Cast<ModelNomenclatureItem>().ToList();

            // ModelCount is read after the conversion and matches the two data entries.
            Assert.Equal(2, provider.ModelCount);
            var item = cards[0].NomenclatureItem;
            // The entry's size is expected both on the card's product and on the item itself.
            Assert.Equal(("Cake", "Slice", "Slice"), (item.Product.Name, item.Product.ProductSize.Name, item.ProductSize.Name));
            // Allergen names are joined with a comma and a space as Gluten, Milk, the reverse of
            // the input; both their codes (1 and 7) and their names rank Gluten first, so this
            // does not tell which key orders them. The group name is the product parent's name.
            Assert.Equal(("Gluten, Milk", "Desserts"), (item.AllergenGroupsFull, item.ProductGroupName));
            // Each full nutrition value is 20 times the product's value here, with a multiplier of
            // 2: fat 1.5 gives 30, fiber 0.5 gives 10 and energy 30 gives 600, while the unset
            // carbohydrate stays 0.
            Assert.Equal((30m, 10m, 0m, 600m), (item.FatAmountFull, item.FiberAmountFull, item.CarbohydrateAmountFull, item.EnergyAmountFull));
            // Modifiers come from NotNullableModifiers, containers from Containers and barcodes
            // from the values of the Barcodes dictionary.
            Assert.Equal(("Cream", "Box", "4600000000017"), (cards[0].Modifiers.Single().Name, cards[0].Containers.Single().Name, cards[0].Barcodes.Single().Name));
            var supplierInfo = cards[0].SupplierInfos.Single();
            Assert.Equal(("Baker", 40m, "Box"), (supplierInfo.Supplier.Name, supplierInfo.Price, supplierInfo.Container.Name));
            Assert.Equal((1m, 3m), (cards[0].FoodValues.Single().Amount, cards[0].FoodValues.Single().Fat));
            var bare = cards[1];
            // A product without a parent and null allergen groups give empty strings rather than
            // null.
            Assert.Equal((string.Empty, string.Empty), (bare.NomenclatureItem.AllergenGroupsFull, bare.NomenclatureItem.ProductGroupName));
            Assert.Empty(bare.Barcodes);
        }

        [Fact]
        public void PriceTagsCarryProductSizeAndPrice()
        {
            // The second record sets neither size nor price, so its nullable Price is null.
            var records = new List<IPriceTagRecord>
            {
                new PriceTagRecord { Product = new Product { Name = "Pizza" }, ProductSize = new ProductSize { Name = "Big" }, Price = 450m },
                new PriceTagRecord { Product = new Product { Name = "Bread" } }
            };
            var properties = new ScreenProperties { Date = Day, JurPerson = new JurPerson { Name = "Brarovo LLC" }, DepartmentEntity = new DepartmentEntity { Name = "Center" } };

            var priceTag = (ModelPriceTag)new PriceTagDataProvider(records, properties).ConvertToModels().Single();

            Assert.Equal((Day, "Brarovo LLC", "Center"), (priceTag.Properties.Date, priceTag.Properties.JurPerson.Name, priceTag.Properties.DepartmentEntity.Name));
            var pizza = priceTag.Items[0];
            // Items take their product's department from the properties' DepartmentEntity.
            Assert.Equal(("Pizza", "Center", "Big", 450m), (pizza.Product.Name, pizza.Product.Department.Name, pizza.ProductSize.Name, pizza.Price));
            // A null price is expected to come out as 0.
            Assert.Equal(0m, priceTag.Items[1].Price);
        }

        [Fact]
        public void TradeReportCarriesDocumentAndGoodsRows()
        {
            var incomeStore = new Store { DepartmentEntity = new DepartmentEntity { Name = "Income" } };
            var outgoneStore = new Store { DepartmentEntity = new DepartmentEntity { Name = "Outgone" } };
            // The list mixes one document row and two goods rows of the same base type, and the
            // items are expected in the same order.
            var records = new List<Torg29RecordBase>
            {
                new Torg29Record { DocumentType = DocumentType.SALES_DOCUMENT, DocumentNumber = "7", Name = "Sales", ReportName = "Sales 7", GoodsSumm = 900m, ContainerSumm = 100m, DocumentSum = 1000m },
                new Torg29GoodsRecord { IsIncome = true, DocumentType = DocumentType.INCOMING_INVOICE, Nomenclature = new Product(), AmountInMeasureUnit = 5m, CostPricePerUnit = 20m, CostPrice = 100m, CostPriceWithoutNDS = 90m, NDSSum = 10m, NDSPercent = 11m, IncomeStore = incomeStore, OutgoneStore = outgoneStore },
                new Torg29GoodsRecord { DocumentType = DocumentType.OUTGOING_INVOICE, Nomenclature = new Product(), IncomeStore = incomeStore, OutgoneStore = outgoneStore }
            };
            // The header sums are given as values; the end sum 4100 equals 5000 + 100 − 1000, and
            // the test only checks that all four are carried over.
            var properties = new TradeReportProperties { DateTo = Day, IncomeSum = 100m, OutcomeSum = 1000m, StartSum = 5000m, EndSum = 4100m };

            var report = (ModelTradeReport)new TradeReportDataProvider(records, properties).ConvertToModels().Single();

            Assert.Equal((Day, 100m, 1000m, 5000m, 4100m), (report.Properties.DateTo, report.Properties.IncomeSum, report.Properties.OutcomeSum, report.Properties.StartSum, report.Properties.EndSum));
            var document = report.Items[0];
            // GoodsSumm arrives as ProductSum and ContainerSumm as ContainerSum.
            Assert.Equal(("Sales", "Sales 7", 900m, 100m, 1000m), (document.Name, document.ReportName, document.ProductSum, document.ContainerSum, document.DocumentSum));
            // The document type is carried as the enum member's name, and a sales document is
            // expected to have proceeds.
            Assert.Equal(("7", "SALES_DOCUMENT", true), (document.Document.Num, document.Document.Type, document.HasProceeds));
            var income = report.Items[1];
            // The income row takes its department from IncomeStore and has no proceeds; the
            // outgoing row takes it from OutgoneStore and has proceeds, so the test does not tell
            // whether IsIncome or the document type decides.
            Assert.Equal(("Income", false), (income.Product.Department.Name, income.HasProceeds));
            // The record's NDS fields arrive under Nds names with their values unchanged.
            Assert.Equal((5m, 20m, 100m, 90m, 10m, 11m), (income.AmountInMeasureUnit, income.CostPricePerUnit, income.CostPrice, income.CostPriceWithoutNds, income.NdsSum, income.NdsPercent));
            Assert.Equal(("Outgone", true), (report.Items[2].Product.Department.Name, report.Items[2].HasProceeds));
        }
    }
}
