/*
 * Fills a Word purchase-order template by walking the active document's bookmarks and, for a
 * bookmark named "Details" or "Details2", writing one table row per order line and then a block of
 * totals. The order lines are reloaded from SdlCache by order number, so the list passed in is
 * replaced. The text is placed by moving the Selection right one table cell at a time, so the
 * template's column counts and the position of its totals cells must match the fixed move counts.
 * Tax is backed out of tax-inclusive prices, either inline or through removeTax and getTaxAmount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SdlBase;
using Microsoft.Office.Interop.Word;
using SdlBase.SemperWCF;
using SdlBase.SemperWCF.Structs;

namespace DorraVan
{
    public partial class BookmarkClass
    {

        /// <summary>
        /// Edits the document held by pWordApp in place and returns that same application object;
        /// bookmarks with any other name are left untouched.
        /// </summary>
        public Microsoft.Office.Interop.Word.Application LoadPurchaseOrderBookMarks(Microsoft.Office.Interop.Word.Application pWordApp, List<PurchaseOrderDetailsStruct> pProductDetailsList, decimal pTaxPercentage, decimal pDeliveryTaxAmount, decimal pDiscountTaxAmount, decimal pDiscountAmount, decimal pDeliveryAmount, string pOrderNo)
        {
            // These values are passed by ref to the Word COM calls below, so each MoveRight
            // advances exactly one cell without extending the selection.
            object oCount = 1;
            object oNumRows = 1;
            object oUnits = Microsoft.Office.Interop.Word.WdUnits.wdCell;
            object oMove1 = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
            decimal lPriceExcl = 0;


            foreach (Microsoft.Office.Interop.Word.Bookmark lBookMark in pWordApp.ActiveDocument.Bookmarks)
            {
                // The list is fetched again for every bookmark, matched or not, so the caller's
                // pProductDetailsList value is never read.
                pProductDetailsList = getProductsList(pOrderNo);

                switch (lBookMark.Name)
                {
                    case "Details":

                        decimal gross = 0;
                        decimal totalTax = 0;
                        decimal TaxValue = 0;

                        // Selecting the bookmark puts the cursor in the first cell of the line
                        // table, where the first InsertAfter writes.
                        lBookMark.Select();

                        foreach (PurchaseOrderDetailsStruct lProduct in pProductDetailsList)
                        {
                            // The tax is taken out of a tax-inclusive price: at 15%, a price of
                            // 115.00 gives 115.00 - 100.00 = 15.00. Lines marked ExcludeTax carry
                            // no tax.
                            TaxValue = lProduct.ExcludeTax ? 0 : lProduct.PriceIncl - (lProduct.PriceIncl / (1 + (pTaxPercentage / 100)));

                            pWordApp.Selection.InsertAfter(SdlCache.GetProductName(lProduct.ProductID));
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(SdlCache.GetProductDescription(lProduct.ProductID));
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(lProduct.UnitsOrdered.ToString());
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(TaxValue.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);
                            pWordApp.Selection.InsertAfter(lProduct.PriceIncl.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                            // When a line has remarks, a row is added below it and the remark,
                            // prefixed with " ** ", is written two cells along in that row.
                            if (lProduct.Remarks != string.Empty)
                            {
                                pWordApp.Selection.InsertRowsBelow(ref oNumRows);
                                pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);
                                pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);
                                pWordApp.Selection.InsertAfter(" ** " + lProduct.Remarks);

                            }


                            // Every product, including the last, gets a fresh row below, and the
                            // totals cell offsets are counted from there.
                            pWordApp.Selection.InsertRowsBelow(ref oNumRows);
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            gross += lProduct.PriceIncl;
                            totalTax += TaxValue;
                        }


                        //Totals
                        totalTax = totalTax + pDeliveryTaxAmount - pDiscountTaxAmount;
                        // Delivery is added and discount subtracted, and the tax on each is
                        // adjusted the same way just above. For example, a gross of 230 with 20
                        // delivery and 10 discount gives 240.
                        gross = gross + pDeliveryAmount - pDiscountAmount;

                        // 13 cell moves reach the subtotal cell. Each line row here fills five
                        // cells, and the 4-move gaps between the totals cells depend on that
                        // template layout.
                        for (int i = 0; i < 13; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        // The subtotal excluding tax is the adjusted gross minus the adjusted tax.
                        pWordApp.Selection.InsertAfter((gross - totalTax).ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));


                        for (int i = 0; i < 4; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(pDeliveryAmount.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));


                        for (int i = 0; i < 4; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        // The discount is shown negated, so a discount of 10 with the symbol
                        // prefix formats with a leading minus sign.
                        pWordApp.Selection.InsertAfter((-pDiscountAmount).ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));


                        for (int i = 0; i < 4; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(totalTax.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));


                        for (int i = 0; i < 4; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(gross.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));



                        break;
                    // This layout writes six cells per line (name, quantity, unit, price incl,
                    // tax, price excl), so its totals gaps are 5 moves.
                    case "Details2":
                        decimal lTaxAmount = 0;
                        decimal lTotal = 0;
                        decimal lLineTax = 0;
                        lBookMark.Select();

                        foreach (PurchaseOrderDetailsStruct lProduct in pProductDetailsList)
                        {
                            int lMeasurementID = SdlCache.Products.Find(P => P.ProductID == lProduct.ProductID).MeasurementID;
                            string measurement = "";
                            switch (SdlCache.GetProductMeasurementType(lProduct.ProductID))
                            {
                                case Enums.MeasurementTypes.Volume:
                                    // A MeasurementID of zero or less, or a volume named
                                    // "Unspecified", falls back to "Litre". Weights fall back to
                                    // "Kilogram" the same way, and any other type shows "Units".
                                    measurement = lMeasurementID > 0 ? SdlCache.ProductVolumes.Find(V => V.VolumeID == lMeasurementID).Name.ToString() : "Litre";
                                    if (measurement == "Unspecified")
                                    {
                                        measurement = "Litre";
                                    }
                                    break;
                                case Enums.MeasurementTypes.Weight:
                                    measurement = lMeasurementID > 0 ? SdlCache.ProductWeights.Find(W => W.WeightID == lMeasurementID).Name.ToString() : "Kilogram";
                                    if (measurement == "Unspecified")
                                    {
                                        measurement = "Kilogram";
                                    }
                                    break;
                                default:
                                    measurement = "Units";
                                    break;
                            }

                            lPriceExcl = removeTax(pTaxPercentage, lProduct.PriceIncl);
                            // The price excluding tax is rounded to two decimals through a string
                            // round trip, so the line tax absorbs the rounding. At 15%, 10.00
                            // gives 8.695... which becomes 8.70, leaving a line tax of 1.30.
                            decimal lRoundedPriceExcl = Convert.ToDecimal(lPriceExcl.ToString("0.00"));

                            lLineTax = lProduct.ExcludeTax ? 0 : lProduct.PriceIncl - lRoundedPriceExcl;


                            pWordApp.Selection.InsertAfter(SdlCache.GetProductName(lProduct.ProductID));
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(lProduct.UnitsOrdered.ToString());
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(measurement);
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(lProduct.PriceIncl.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter(lLineTax.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            pWordApp.Selection.InsertAfter((lProduct.PriceIncl - lLineTax).ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                            pWordApp.Selection.InsertRowsBelow(ref oNumRows);
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                            // lTotal collects prices excluding tax, and lTaxAmount collects the
                            // rounded line taxes.
                            lTotal += lProduct.PriceIncl - lLineTax;
                            lTaxAmount += lLineTax;
                        }

                        // The net tax on delivery and discount is added once, after all lines.
                        lTaxAmount += pDeliveryTaxAmount - pDiscountTaxAmount;

                        for (int i = 0; i < 16; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(lTotal.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                        for (int i = 0; i < 5; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(pDeliveryAmount.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                        for (int i = 0; i < 5; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter((-pDiscountAmount).ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                        for (int i = 0; i < 5; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(lTaxAmount.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                        // Delivery and discount are tax-inclusive, so their net tax is subtracted
                        // because it is already in lTaxAmount. For example, with lTotal 100, line
                        // tax 15, delivery 23 (tax 3) and discount 11.50 (tax 1): 100 + 17 + 11.50
                        // - 2 = 126.50.
                        decimal lAmount = lTotal + lTaxAmount + (pDeliveryAmount - pDiscountAmount) - (pDeliveryTaxAmount - pDiscountTaxAmount);

                        for (int i = 0; i < 5; i++)
                            pWordApp.Selection.MoveRight(ref oUnits, ref oCount, ref oMove1);

                        pWordApp.Selection.InsertAfter(lAmount.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00"));

                        break;
                }
            }

            return pWordApp;
        }

        /// <summary>
        /// The cache is filtered by exact order number; an order with no lines leaves the table
        /// with only its totals filled.
        /// </summary>
        private List<PurchaseOrderDetailsStruct> getProductsList(string pOrderNo)
        {
            return SdlCache.PurchaseOrderDetails.FindAll(P => P.OrderNo == pOrderNo);
        }

        /// <summary>
        /// Returns the tax-exclusive value, for example 115.00 at 15% gives 100.00.
        /// </summary>
        private static decimal removeTax(decimal pTaxPercentage, decimal pAmountInc)
        {
            decimal lnewValue = pAmountInc - getTaxAmount(pTaxPercentage, pAmountInc);

            return lnewValue;
        }

        /// <summary>
        /// Divides out the tax rate and returns the difference; a 0% rate gives 0, for example
        /// 115.00 at 15% gives 15.00.
        /// </summary>
        private static decimal getTaxAmount(decimal pTaxPercentage, decimal pAmountIncl)
        {
            decimal lnewAmount = pAmountIncl - (pAmountIncl / (1 + (pTaxPercentage / 100)));
            return lnewAmount;
        }

        /// <summary>
        /// Adds up mAmount over the transactions; a null or empty list gives 0.
        /// </summary>
        private decimal getBalance(List<SdlBase.SemperWCF.SdhTransaction.sTransDispInfo> pTrans)
        {
            decimal lBalance = 0;
            if (pTrans != null)
            {
                foreach (SdlBase.SemperWCF.SdhTransaction.sTransDispInfo lTran in pTrans)
                {
                    lBalance += lTran.mAmount;
                }
            }

            return lBalance;
        }
    }
}
