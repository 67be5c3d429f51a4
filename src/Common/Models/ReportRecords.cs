/*
 * Defines the report input records and properties that sit between back-office entities and the
 * print models: goods movement, menu, price tag, supplier, food value, nomenclature and trade.
 * Most are plain settable carriers, and the interfaces expose read-only views. The Torg29 classes
 * split trade rows into document totals and per-product lines sharing one base.
 */
using System;
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.Common.Models
{
    public class GoodsMoveRecord
    {
        /// <summary>
        /// All three values are nullable here, while ModelGoodsMoveReportItem.DataContainer uses
        /// plain decimals, so a null cannot be carried over as null.
        /// </summary>
        public class DataContainer
        {
            public decimal? Amount { get; set; }
            public decimal? Nds { get; set; }
            public decimal? Sum { get; set; }
        }

        public Product Product { get; set; }
        public decimal SalePrice { get; set; }
        public DataContainer InventoryExcess { get; set; }
        public DataContainer InventoryShortage { get; set; }
        public DataContainer Invoice { get; set; }
        public DataContainer RemainsStart { get; set; }
        public DataContainer RemainsEnd { get; set; }
        public DataContainer Sale { get; set; }
        public DataContainer Transfer { get; set; }
        public DataContainer Writeoff { get; set; }
    }

    public class GoodsMoveReportProperties
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public ProductCategory Category { get; set; }
        public List<Store> Stores { get; set; }
    }

    /// <summary>
    /// Has no equality members, so two keys with the same product and size are still different keys
    /// in a dictionary or grouping.
    /// </summary>
    public class ProductSizeKey
    {
        public Product Product { get; set; }
        public ProductSize ProductSize { get; set; }
    }

    public interface IMenuReportRecord
    {
        ProductSizeKey ProductSizeKey { get; }
        string ScheduleName { get; }
        string SchedulePeriods { get; }
        decimal Price { get; }
        decimal NextPrice { get; }
        /// <summary>
        /// Nullable, unlike ModelMenuReportItem.NextPriceDate, so a record without a next price has
        /// no date to give.
        /// </summary>
        DateTime? NextPriceDate { get; }
        string DocumentNumber { get; }
    }

    public interface IMenuReportProperties
    {
        DateTime Date { get; }
        ClientPriceCategory UserSelectedPriceCategory { get; }
        DepartmentEntity SelectedDepartment { get; }
        List<string> ScheduleNames { get; }
    }

    /// <summary>
    /// Implemented in the example by the PriceTagRecord record; Price may be null here, while
    /// ModelPriceTagItem.Price is a plain decimal.
    /// </summary>
    public interface IPriceTagRecord
    {
        Product Product { get; }
        ProductSize ProductSize { get; }
        decimal? Price { get; }
    }

    public interface IPriceTagProperties
    {
        DateTime Date { get; }
        JurPerson JurPerson { get; }
        DepartmentEntity DepartmentEntity { get; }
    }

    public class SupplierInfoRecord
    {
        public Product Product { get; set; }
        public User Supplier { get; set; }
        public decimal Price { get; set; }
        public Container Container { get; set; }
    }

    public class FoodValueRecord
    {
        public Product Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Fat { get; set; }
        public decimal Fiber { get; set; }
        public decimal Calories { get; set; }
        public decimal Carbonhidrates { get; set; }
        public decimal FatOut { get; set; }
        public decimal FiberOut { get; set; }
        public decimal CarbonhidratesOut { get; set; }
        public decimal CaloriesOut { get; set; }
    }

    /// <summary>
    /// Gathers one product's allergen, supplier and food value sequences, which line up with the
    /// lists of ModelNomenclatureItem.
    /// </summary>
    public interface INomenclatureItemData
    {
        Product Product { get; }
        ProductSize ProductSize { get; }
        DepartmentEntity Department { get; }
        IEnumerable<AllergenGroup> AllergenGroups { get; }
        IEnumerable<SupplierInfoRecord> SupplierInfos { get; }
        IEnumerable<FoodValueRecord> FoodValueRecords { get; }
    }

    public class TradeReportProperties
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal IncomeSum { get; set; }
        public decimal OutcomeSum { get; set; }
        public decimal StartSum { get; set; }
        public decimal EndSum { get; set; }
    }
}

namespace Brarovo.Common.Models.Records
{
    /// <summary>
    /// Fields shared by both trade row kinds; ModelTradeReportItem carries these together with both
    /// subclasses' fields, partly under other names such as ProductSum, ContainerSum and NdsSum.
    /// </summary>
    public abstract class Torg29RecordBase
    {
        public bool IsIncome { get; set; }
        public DocumentType DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string IncomingDocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public string DocumentComment { get; set; }
        public Account RevenueAccount { get; set; }
        public Account ExpenseAccount { get; set; }
        public TransactionType TransactionType { get; set; }
        public Store IncomeStore { get; set; }
        public Store OutgoneStore { get; set; }
    }

    /// <summary>
    /// Document-level row: totals for goods, containers and the whole document.
    /// </summary>
    public class Torg29Record : Torg29RecordBase
    {
        public string Name { get; set; }
        public string ReportName { get; set; }
        public decimal GoodsSumm { get; set; }
        public decimal ContainerSumm { get; set; }
        public decimal DocumentSum { get; set; }
    }

    /// <summary>
    /// Product-level row: amount in the measure unit, cost per unit and in total, and the NDS
    /// split.
    /// </summary>
    public class Torg29GoodsRecord : Torg29RecordBase
    {
        public Product Nomenclature { get; set; }
        public decimal AmountInMeasureUnit { get; set; }
        public decimal CostPricePerUnit { get; set; }
        public decimal CostPrice { get; set; }
        public decimal CostPriceWithoutNDS { get; set; }
        public decimal NDSSum { get; set; }
        public decimal NDSPercent { get; set; }
    }
}
