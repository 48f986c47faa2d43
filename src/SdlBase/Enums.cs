/*
 * Measurement kinds a product is counted by: units, volume or weight.
 */
namespace SdlBase
{
    public static class Enums
    {
        public enum MeasurementTypes
        {
            Units,
            Volume,
            Weight
        }
    }
}
