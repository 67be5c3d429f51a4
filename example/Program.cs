/*
 * Builds a small demo: a carcass disassembled into ham and ribs, with matching stock transactions
 * in an in-memory back-office server, plus two price tags. The server is installed as
 * BackOfficeServer.Instance. The disassembly provider is loaded with the document's id. Models
 * from both providers are then printed as indented JSON, disassembly models first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Brarovo.Common;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.Stubs;
using Brarovo.UI.PrintTemplates.Core.Providers;

namespace Brarovo.Example
{
    public record PriceTagRecord(Product Product, ProductSize ProductSize, decimal? Price) : IPriceTagRecord;
    public record PriceTagProperties(DateTime Date, JurPerson JurPerson, DepartmentEntity DepartmentEntity) : IPriceTagProperties;

    public static class Program
    {
        public static void Main()
        {
            var server = new InMemoryBackOfficeServer();
            // Set first, so that code reading BackOfficeServer.Instance, such as
            // InventoryFormRecordHelper, finds this server rather than null.
            BackOfficeServer.Instance = server;

            var day = new DateTime(2026, 12, 1);
            var store = new Store { Name = "Main", DepartmentEntity = new DepartmentEntity { Name = "Center" } };
            var (carcass, ham, ribs) = (new Product { Name = "Pork carcass" }, new Product { Name = "Ham" }, new Product { Name = "Ribs" });
            var document = new DisassembleDocument { DocumentNumber = "0001", DateIncoming = day, StoreFrom = store, StoreTo = store, Product = carcass, Amount = 10m };
            document.DocItems.Add(new IncomingDocumentItem(Guid.NewGuid(), 1, ham, null, 1m, 6m, null, Guid.Empty));
            document.DocItems.Add(new IncomingDocumentItem(Guid.NewGuid(), 2, ribs, null, 1m, 4m, null, Guid.Empty));
            server.AddDocument(document);
            // The three transactions balance. The carcass leaves as -10 units for -2000. Ham
            // arrives as 6 units for 1500 (250 each) and ribs as 4 units for 500 (125 each). So 6
            // + 4 = 10 units and 1500 + 500 = 2000, matching the document's Amount and its item
            // amounts.
            server.AddTransaction(document.Id, day, store, carcass, -10m, -2000m);
            server.AddTransaction(document.Id, day, store, ham, 6m, 1500m);
            server.AddTransaction(document.Id, day, store, ribs, 4m, 500m);

            var disassembly = new DisassembleDocumentDataProvider();
            disassembly.GetDataFromServer(new[] { document.Id });

            var priceTags = new PriceTagDataProvider(
                new List<IPriceTagRecord> { new PriceTagRecord(ham, null, 450m), new PriceTagRecord(ribs, null, 380m) },
                new PriceTagProperties(day, new JurPerson { Name = "Brarovo LLC" }, store.DepartmentEntity));

            var options = new JsonSerializerOptions { WriteIndented = true };
            foreach (var model in disassembly.ConvertToModels().Concat(priceTags.ConvertToModels()))
            {
                // Passing the runtime type makes the serializer write the concrete model's
                // properties, not only those of the sequence's static element type.
                Console.WriteLine(JsonSerializer.Serialize(model, model.GetType(), options));
            }
        }
    }
}
