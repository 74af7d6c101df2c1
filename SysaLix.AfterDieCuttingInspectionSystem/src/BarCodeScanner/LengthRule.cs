/*
 * Checks a barcode's length. A null barcode counts as length 0, so it passes only when MinLength
 * is 0 or less.
 */
namespace SysaLix.BarCodeScanner
{
    /// <summary>
    /// 条码长度规则：长度在[MinLength, MaxLength]之间的条码有效，MaxLength为0时不限上限
    /// </summary>
    public class LengthRule
    {
        public int MinLength { get; set; }

        public int MaxLength { get; set; }

        public bool Verify(string barCode)
        {
            var length = barCode?.Length ?? 0;
            return length >= MinLength && (MaxLength <= 0 || length <= MaxLength);
        }
    }
}
