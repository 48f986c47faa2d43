/*
 * Seeds the shared SdlCache with three products, one volume name and three lines of order PO1001,
 * then builds two empty table layouts in the Word document and bookmarks the first blank row of
 * each. LoadPurchaseOrderBookMarks is called with the order number, and afterwards each table is
 * printed row by row. The caches must be filled before that call, because the order's lines and
 * product names are read from SdlCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraVan;
using Microsoft.Office.Interop.Word;
using SdlBase;
using SdlBase.SemperWCF.Structs;

SdlCache.ActiveVenueCurrencySymbol = "R";
SdlCache.Products.Add(new ProductStruct { ProductID = 1, Name = "Sparkling water", Description = "330 ml cans", MeasurementType = Enums.MeasurementTypes.Units });
SdlCache.Products.Add(new ProductStruct { ProductID = 2, Name = "Fresh cream", Description = "Full fat", MeasurementType = Enums.MeasurementTypes.Volume, MeasurementID = 1 });
SdlCache.Products.Add(new ProductStruct { ProductID = 3, Name = "Cake flour", Description = "Sifted", MeasurementType = Enums.MeasurementTypes.Weight });
SdlCache.ProductVolumes.Add(new ProductVolumeStruct { VolumeID = 1, Name = "2 Litre" });
SdlCache.PurchaseOrderDetails.Add(new PurchaseOrderDetailsStruct { OrderNo = "PO1001", ProductID = 1, UnitsOrdered = 24, PriceIncl = 230.00m, Remarks = "" });
SdlCache.PurchaseOrderDetails.Add(new PurchaseOrderDetailsStruct { OrderNo = "PO1001", ProductID = 2, UnitsOrdered = 6, PriceIncl = 575.00m, Remarks = "chilled" });
// The only line with ExcludeTax set, and its quantity of 2.5 is fractional.
SdlCache.PurchaseOrderDetails.Add(new PurchaseOrderDetailsStruct { OrderNo = "PO1001", ProductID = 3, UnitsOrdered = 2.5m, PriceIncl = 100.00m, Remarks = "", ExcludeTax = true });

Application lWordApp = new Application();
List<List<string>> lDetails = template("Name", "Description", "Units", "VAT", "Price");
List<List<string>> lDetails2 = template("Name", "Units", "Measurement", "Price incl.", "VAT", "Price excl.");
// Row 1, cell 0 is the first blank row under the header, where the order lines begin.
lWordApp.ActiveDocument.AddBookmark("Details", lDetails, 1, 0);
lWordApp.ActiveDocument.AddBookmark("Details2", lDetails2, 1, 0);

new BookmarkClass().LoadPurchaseOrderBookMarks(lWordApp, null, 15, 7.5m, 1.5m, 10, 50, "PO1001");

foreach (List<List<string>> lTable in new[] { lDetails, lDetails2 })
{
    foreach (List<string> lRow in lTable)
    {
        // Rows print with different widths: label rows have one cell fewer than the header.
        Console.WriteLine(string.Join(" | ", lRow));
    }

    Console.WriteLine();
}

// Builds a header row and two blank rows of the header's width, then five label rows of one label
// plus Length minus 2 blanks. For example, five headers give eight rows, and each label row has
// four cells.
static List<List<string>> template(params string[] pHeader)
{
    List<List<string>> lTable = new List<List<string>> { pHeader.ToList(), Enumerable.Repeat("", pHeader.Length).ToList(), Enumerable.Repeat("", pHeader.Length).ToList() };
    foreach (string lLabel in new[] { "Excl. total", "Delivery", "Discount", "VAT", "Total" })
    {
        lTable.Add(new[] { lLabel }.Concat(Enumerable.Repeat("", pHeader.Length - 2)).ToList());
    }

    return lTable;
}
