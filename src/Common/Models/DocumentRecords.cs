/*
 * Holds plain data for printed documents: shared header fields, their production and inventory
 * forms, and the row types they list. An incoming record is built from one document item and takes
 * that item's product, size and amount, while its two cost fields start at zero and are set
 * afterwards. Every other class here is filled only through its setters. The production properties
 * hold one such record for their single product, beside the two stores.
 */
using System;
using Brarovo.Data;

namespace Brarovo.Common.Models
{
    public class IncomingDocumentRecord
    {
        /// <summary>
        /// Only product, size and amount are read, and the item itself is not kept, so replacing
        /// them on the item later does not reach the record.
        /// </summary>
        public IncomingDocumentRecord(IncomingDocumentItem item)
        {
            Product = item.Product;
            ProductSize = item.ProductSize;
            Amount = item.Amount;
        }

        public Product Product { get; }
        public ProductSize ProductSize { get; }
        public decimal Amount { get; }
        public decimal CostWhole { get; set; }
        public decimal CostForOne { get; set; }
    }

    public abstract class DocumentProperties
    {
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public Conception Conception { get; set; }
        public string Comment { get; set; }
    }

    public abstract class ProductionDocumentProperties : DocumentProperties
    {
        public Store StoreFrom { get; set; }
        public Store StoreTo { get; set; }
        public IncomingDocumentRecord ProductRecord { get; set; }
    }

    /// <summary>
    /// Both kinds add no members, so only their type tells a disassembly from a transformation.
    /// </summary>
    public class DisassembleDocumentProperties : ProductionDocumentProperties { }
    public class TransformationDocumentProperties : ProductionDocumentProperties { }

    public class InventoryDocumentProperties : DocumentProperties
    {
        public Store Store { get; set; }
        public Account ShortageAccount { get; set; }
        public decimal ShortageSum { get; set; }
        public Account SurplusAccount { get; set; }
        public decimal SurplusSum { get; set; }
    }

    public class InventoryBarcode
    {
        public BarcodeContainer BarcodeContainer { get; set; }
    }

    /// <summary>
    /// Every member is settable and nothing is checked, so reference members stay null and numbers
    /// zero until a caller fills them.
    /// </summary>
    public class InventoryFormRecord
    {
        public Product Product { get; set; }
        public ProductSize ProductSize { get; set; }
        public InventoryBarcode Barcode { get; set; }
        public Container Container { get; set; }
        public decimal ContainerCount { get; set; }
        public decimal FullAmount { get; set; }
        public string Info { get; set; }
        public decimal BookCount { get; set; }
        public EvaluableDecimalValue CostPrice { get; set; }
        public EvaluableDecimalValue SumBefore { get; set; }
        public EvaluableDecimalValue SumAfter { get; set; }
        public decimal FullAdditionCount { get; set; }
        public EvaluableDecimalValue FullAdditionCostPrice { get; set; }
    }
}
