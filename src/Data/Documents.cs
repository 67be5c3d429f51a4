/*
 * Declares the document entities: a common base with id, number, date and comment; production
 * documents built around one main product plus item lines; and inventories with counted items.
 * IncomingInventory can recompute its item amounts from containers for documents numbered up to a
 * set limit.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Data
{
    public abstract class AbstractDocument
    {
        /// <summary>
        /// Each new document gets its own random id unless one is assigned.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string DocumentNumber { get; set; }
        public DateTime DateIncoming { get; set; }
        public Conception Conception { get; set; }
        public string Comment { get; set; }
    }

    public abstract class ProductionDocument : AbstractDocument
    {
        public Store StoreFrom { get; set; }
        public Store StoreTo { get; set; }
        public List<IncomingDocumentItem> DocItems { get; set; } = new List<IncomingDocumentItem>();
        public Product Product { get; set; }
        public decimal Amount { get; set; }
        public MeasureUnit AmountUnit { get; set; }
        public Guid? ContainerId { get; set; }
    }

    public class DisassembleDocument : ProductionDocument { }
    public class TransformationDocument : ProductionDocument { }

    /// <summary>
    /// A positional record, so two items compare equal when all eight values are equal.
    /// </summary>
    public record IncomingDocumentItem(Guid Id, int Num, Product Product, ProductSize ProductSize, decimal AmountFactor, decimal Amount, MeasureUnit AmountUnit, Guid ContainerId);

    public class ProductSizeServerConstants
    {
        public static readonly ProductSizeServerConstants INSTANCE = new ProductSizeServerConstants();

        // No size: the product as a whole
        public ProductSize DefaultProductSize => null;
        public decimal DefaultAmountFactor => 1m;
    }

    public class IncomingInventoryItem
    {
        public Product Product { get; set; }
        public ProductSize ProductSize { get; set; }
        public decimal Amount { get; set; }
        public Container Container { get; set; }
        public decimal ContainerCount { get; set; }
        public string Comment { get; set; }
    }

    public class IncomingInventory : AbstractDocument
    {
        private const int LastBrokenNumber = 5475;

        public Store Store { get; set; }
        public Account AccountShortage { get; set; }
        public Account AccountSurplus { get; set; }
        public List<IncomingInventoryItem> Items { get; set; } = new List<IncomingInventoryItem>();

        public void BugFixInventory()
        {
            // Only a document number that parses as an integer at or below LastBrokenNumber goes
            // on: "42" and "-3" do, while "5476" or "A-1" leave the items unchanged.
            if (!int.TryParse(DocumentNumber, out var number) || number > LastBrokenNumber)
            {
                return;
            }

            foreach (var item in Items)
            {
                // Items without a container keep their amount; the others get ContainerCount times
                // Container.Count, e.g. 3 containers of 0.5 give 1.5.
                if (item.Container != null)
                {
                    item.Amount = item.ContainerCount * item.Container.Count;
                }
            }
        }
    }
}
