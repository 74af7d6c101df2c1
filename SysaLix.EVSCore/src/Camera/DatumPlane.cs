/*
 * Holds plane coefficients A, B, C and D of Ax + By + Cz + D = 0, printed with four decimals each.
 */
namespace SysaLix.EVSCore.Camera
{
    public struct DatumPlane
    {
        public float A { get; set; }
        public float B { get; set; }
        public float C { get; set; }
        public float D { get; set; }
        public override string ToString()
        {
            return string.Format("{0:f4}, {1:f4}, {2:f4}, {3:f4}", A, B, C, D);
        }
    }
}
