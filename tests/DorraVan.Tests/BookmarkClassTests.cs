/*
 * Fills SdlCache with small fixtures, bookmarks bare eight-row tables, runs
 * LoadPurchaseOrderBookMarks with fixed arguments, and checks the cells it wrote. The constructor
 * clears every cache list before each test, because SdlCache is static and would otherwise carry
 * lines into the next test.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using SdlBase;
using SdlBase.SemperWCF.Structs;
using Xunit;

namespace DorraVan.Tests
{
    public class BookmarkClassTests
    {
        private const string cOrderNo = "PO1";
        private readonly Application mWordApp = new Application();
        /// <summary>
        /// Five cells match the Details layout and six match Details2.
        /// </summary>
        private readonly List<List<string>> mDetails = template(5);
        private readonly List<List<string>> mDetails2 = template(6);

        public BookmarkClassTests()
        {
            SdlCache.ActiveVenueCurrencySymbol = "R";
            SdlCache.Products.Clear();
            SdlCache.ProductVolumes.Clear();
            SdlCache.ProductWeights.Clear();
            SdlCache.PurchaseOrderDetails.Clear();
            product(1, "Water", Enums.MeasurementTypes.Units, 0);
            product(2, "Cream", Enums.MeasurementTypes.Units, 0);
        }

        [Fact]
        public void Details_PrintsOnlyTheLinesOfTheOrderAndTheTotals()
        {
            line(1, 24, 230);
            line(2, 6, 575);
            // This line belongs to PO2, so it must not appear; ten rows means eight template rows
            // plus one row per PO1 line.
            line(2, 1, 115, pOrderNo: "PO2");

            load("Details");

            Assert.Equal(new[] { "Water", "Water about", "24", money(30), money(230) }, mDetails[1]);
            Assert.Equal(new[] { "Cream", "Cream about", "6", money(75), money(575) }, mDetails[2]);
            Assert.Equal(10, mDetails.Count);
            // 845 is the line prices 230 + 575, plus 50, minus 10; the VAT column per line is the
            // 15/115 share, e.g. 230 → 30.
            Assert.Equal(new[] { money(734), money(50), money(-10), money(111), money(845) }, totals(mDetails));
        }

        [Fact]
        public void Details2_PrintsTheLinesOfTheOrderAndTheTotals()
        {
            line(1, 24, 230);
            line(2, 6, 575);

            load("Details2");

            Assert.Equal(new[] { "Water", "24", "Units", money(230), money(30), money(200) }, mDetails2[1]);
            Assert.Equal(new[] { "Cream", "6", "Units", money(575), money(75), money(500) }, mDetails2[2]);
            Assert.Equal(10, mDetails2.Count);
            Assert.Equal(new[] { money(700), money(50), money(-10), money(111), money(845) }, totals(mDetails2));
        }

        [Fact]
        public void Details_PutsARemarksRowOnlyUnderALineWithRemarks()
        {
            line(1, 24, 230, pRemarks: "chilled");
            line(2, 6, 575);

            load("Details");

            // A remark adds its own row beneath the line, with " ** " and the text in cell 1,
            // which pushes Cream down to row 3 and makes eleven rows.
            Assert.Equal(new[] { "", " ** chilled", "", "", "" }, mDetails[2]);
            Assert.Equal("Cream", mDetails[3][0]);
            Assert.All(mDetails[4], lCell => Assert.Equal("", lCell));
            Assert.Equal(11, mDetails.Count);
        }

        [Fact]
        public void ExcludedLine_GetsNoVat_InEitherLayout()
        {
            line(1, 2.5m, 100, true);

            load("Details", "Details2");

            Assert.Equal(new[] { "Water", "Water about", 2.5m.ToString(), money(0), money(100) }, mDetails[1]);
            // The excluded line shows 0 VAT, and the total is 100 + 50 - 10 = 140.
            Assert.Equal(new[] { money(134), money(50), money(-10), money(6), money(140) }, totals(mDetails));
            Assert.Equal(new[] { "Water", 2.5m.ToString(), "Units", money(100), money(0), money(100) }, mDetails2[1]);
            Assert.Equal(new[] { money(100), money(50), money(-10), money(6), money(140) }, totals(mDetails2));
        }

        [Fact]
        public void Details2_NamesTheVolumeOrWeightOfTheProduct_OrItsDefault()
        {
            SdlCache.ProductVolumes.Add(new ProductVolumeStruct { VolumeID = 1, Name = "750 ml" });
            SdlCache.ProductVolumes.Add(new ProductVolumeStruct { VolumeID = 2, Name = "Unspecified" });
            SdlCache.ProductWeights.Add(new ProductWeightStruct { WeightID = 1, Name = "500 g" });
            SdlCache.ProductWeights.Add(new ProductWeightStruct { WeightID = 2, Name = "Unspecified" });
            for (int i = 0; i < 6; i++)
            {
                // MeasurementIDs cycle 1, 0, 2: ID 1 names a listed entry, 0 matches nothing, and
                // 2 matches the entry named "Unspecified".
                product(3 + i, "P" + i, i < 3 ? Enums.MeasurementTypes.Volume : Enums.MeasurementTypes.Weight, new[] { 1, 0, 2 }[i % 3]);
                line(3 + i, 1, 115);
            }

            load("Details2");

            // Both the missing ID and "Unspecified" print the default name, Litre for volume and
            // Kilogram for weight.
            Assert.Equal(new[] { "750 ml", "Litre", "Litre", "500 g", "Kilogram", "Kilogram" }, mDetails2.Skip(1).Take(6).Select(lRow => lRow[2]));
        }

        private static void product(int pProductID, string pName, Enums.MeasurementTypes pType, int pMeasurementID)
        {
            SdlCache.Products.Add(new ProductStruct { ProductID = pProductID, Name = pName, Description = pName + " about", MeasurementType = pType, MeasurementID = pMeasurementID });
        }

        private static void line(int pProductID, decimal pUnits, decimal pPriceIncl, bool pExcludeTax = false, string pRemarks = "", string pOrderNo = cOrderNo)
        {
            SdlCache.PurchaseOrderDetails.Add(new PurchaseOrderDetailsStruct { OrderNo = pOrderNo, ProductID = pProductID, UnitsOrdered = pUnits, PriceIncl = pPriceIncl, ExcludeTax = pExcludeTax, Remarks = pRemarks });
        }

        /// <summary>
        /// Bookmarks must be added before the load, since the load finds tables through them;
        /// Details maps to the five-cell table and any other name to the six-cell one.
        /// </summary>
        private void load(params string[] pBookmarks)
        {
            foreach (string lName in pBookmarks)
            {
                mWordApp.ActiveDocument.AddBookmark(lName, lName == "Details" ? mDetails : mDetails2, 1, 0);
            }

            new BookmarkClass().LoadPurchaseOrderBookMarks(mWordApp, null, 15, 7.5m, 1.5m, 10, 50, cOrderNo);
        }

        private static List<List<string>> template(int pCells)
        {
            // Gives the same shape as Program's template but with empty text: rows 0 to 2 full
            // width and five shorter total rows.
            return Enumerable.Range(0, 8).Select(i => Enumerable.Repeat("", i < 3 ? pCells : pCells - 1).ToList()).ToList();
        }

        private static IEnumerable<string> totals(List<List<string>> pTable)
        {
            // Takes the last cell of each of the final five rows, in the order excl. total,
            // delivery, discount, VAT, total.
            return pTable.TakeLast(5).Select(lRow => lRow.Last());
        }

        private static string money(decimal pAmount)
        {
            // R is a literal prefix matching ActiveVenueCurrencySymbol, so 845 formats as
            // "R845.00".
            return pAmount.ToString("R##,###0.00");
        }
    }
}
