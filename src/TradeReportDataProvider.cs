/*
 * Converts Torg29 records into trade report print models, one ModelTradeReport per container. The
 * properties carry the period and the income, outcome, start and end sums. Each record becomes an
 * item with document info, accounts, transaction type and both stores. Records are split by
 * runtime type: a Torg29Record supplies document-level sums, while any other record is cast to
 * Torg29GoodsRecord and supplies product quantity, cost and Nds figures.
 */
using System.Collections.Generic;
using Brarovo.Common.Models;
using Brarovo.Common.Models.Records;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Reports.Trade;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class TradeReportDataProvider : TemplateDataProvider<Torg29RecordBase, TradeReportProperties>
    {
        public TradeReportDataProvider()
            : this(null, null)
        {
        }

        public TradeReportDataProvider(List<Torg29RecordBase> items, TradeReportProperties properties)
            : base(items, properties)
        {
        }

        public override List<IModelTemplate> ConvertToModels()
        {
            var result = new List<IModelTemplate>();
            foreach (KeyValuePair<List<Torg29RecordBase>, TradeReportProperties> container in Containers)
            {
                var report = new ModelTradeReport();
                var items = container.Key;
                var properties = container.Value;
                report.Properties.DateFrom = properties.DateFrom;
                report.Properties.DateTo = properties.DateTo;
                report.Properties.IncomeSum = properties.IncomeSum;
                report.Properties.OutcomeSum = properties.OutcomeSum;
                report.Properties.StartSum = properties.StartSum;
                report.Properties.EndSum = properties.EndSum;
                foreach (var item in items)
                {
                    // Income records take the department from the receiving store, and all others
                    // from the sending store; a missing store leaves the department null for
                    // product conversion.
                    DepartmentEntity departmentEntity = item.IsIncome ? item.IncomeStore?.GetDepartmentEntity() : item.OutgoneStore?.GetDepartmentEntity();

                    // HasProceeds is true only for sales documents and outgoing invoices. The
                    // static object.Equals needs no method call on DocumentType, so a null type
                    // just gives false.
                    var model = new ModelTradeReportItem()
                    {
                        IsIncome = item.IsIncome,
                        Document = new ModelTradeReportItem.DocumentInfo()
                        {
                            Comment = item.DocumentComment,
                            Date = item.DocumentDate,
                            Num = item.DocumentNumber,
                            IncomeNum = item.IncomingDocumentNumber,
                            Type = item.DocumentType.ToModelDocumentType()
                        },
                        HasProceeds = object.Equals(item.DocumentType, DocumentType.SALES_DOCUMENT) || object.Equals(item.DocumentType, DocumentType.OUTGOING_INVOICE),
                        RevenueAccount = item.RevenueAccount.ToModelAccount(),
                        ExpenseAccount = item.ExpenseAccount.ToModelAccount(),
                        TransactionType = item.TransactionType.ToModelTransactionType(),
                        IncomeStore = item.IncomeStore.ToModelStore(),
                        OutgoneStore = item.OutgoneStore.ToModelStore()
                    };
                    // Document rows leave the product and cost fields unset, and goods rows leave
                    // the name and sum fields unset. A record that is neither subtype throws
                    // InvalidCastException at the cast below.
                    Torg29Record torg29Record = item as Torg29Record;
                    if (torg29Record != null)
                    {
                        model.Name = torg29Record.Name;
                        model.ReportName = torg29Record.ReportName;
                        model.ProductSum = torg29Record.GoodsSumm;
                        model.ContainerSum = torg29Record.ContainerSumm;
                        model.DocumentSum = torg29Record.DocumentSum;
                    }
                    else
                    {
                        var goodsRecord = (Torg29GoodsRecord)item;
                        // The goods product is shown in its default size, converted with the
                        // department chosen from the income or outgoing store above.
                        var size = goodsRecord.Nomenclature.DefaultSize;
                        model.Product = goodsRecord.Nomenclature.ToModelProduct(size, departmentEntity);
                        model.AmountInMeasureUnit = goodsRecord.AmountInMeasureUnit;
                        model.CostPricePerUnit = goodsRecord.CostPricePerUnit;
                        model.CostPrice = goodsRecord.CostPrice;
                        model.CostPriceWithoutNds = goodsRecord.CostPriceWithoutNDS;
                        model.NdsSum = goodsRecord.NDSSum;
                        model.NdsPercent = goodsRecord.NDSPercent;
                    }
                    report.Items.Add(model);
                }
                result.Add(report);
            }

            return result;
        }
    }
}
