/*
 * Plain value records for order lines, products and measurement names; order lines join products
 * by ProductID.
 */
namespace SdlBase.SemperWCF.Structs
{
    public struct PurchaseOrderDetailsStruct
    {
        public string OrderNo;
        public int ProductID;
        public decimal UnitsOrdered;
        public decimal PriceIncl;
        public bool ExcludeTax;
        public string Remarks;
    }

    public struct ProductStruct
    {
        public int ProductID;
        public string Name;
        public string Description;
        /// <summary>
        /// Selects whether MeasurementID refers to a ProductVolumeStruct.VolumeID or a
        /// ProductWeightStruct.WeightID.
        /// </summary>
        public Enums.MeasurementTypes MeasurementType;
        public int MeasurementID;
    }

    public struct ProductVolumeStruct
    {
        public int VolumeID;
        public string Name;
    }

    public struct ProductWeightStruct
    {
        public int WeightID;
        public string Name;
    }
}

namespace SdlBase.SemperWCF.SdhTransaction
{
    public struct sTransDispInfo
    {
        public decimal mAmount;
    }
}
