/*
 * Holds process-wide static lists of products, measurement names and order lines, which any caller
 * fills and reads directly. The lookups search Products by ProductID. Since the lists are never
 * reset here, callers such as the tests clear them before reuse.
 */
using System.Collections.Generic;
using SdlBase.SemperWCF.Structs;

namespace SdlBase
{
    public static class SdlCache
    {
        public static string ActiveVenueCurrencySymbol { get; set; } = "";
        public static List<ProductStruct> Products { get; } = new List<ProductStruct>();
        public static List<ProductVolumeStruct> ProductVolumes { get; } = new List<ProductVolumeStruct>();
        public static List<ProductWeightStruct> ProductWeights { get; } = new List<ProductWeightStruct>();
        public static List<PurchaseOrderDetailsStruct> PurchaseOrderDetails { get; } = new List<PurchaseOrderDetailsStruct>();

        public static string GetProductName(int pProductID)
        {
            return getProduct(pProductID).Name;
        }

        public static string GetProductDescription(int pProductID)
        {
            return getProduct(pProductID).Description;
        }

        public static Enums.MeasurementTypes GetProductMeasurementType(int pProductID)
        {
            return getProduct(pProductID).MeasurementType;
        }

        /// <summary>
        /// List.Find on a struct list returns default(ProductStruct) when no ID matches: Name and
        /// Description come back null and MeasurementType comes back Units. With duplicate IDs, the
        /// first entry added wins.
        /// </summary>
        private static ProductStruct getProduct(int pProductID)
        {
            return Products.Find(P => P.ProductID == pProductID);
        }
    }
}
