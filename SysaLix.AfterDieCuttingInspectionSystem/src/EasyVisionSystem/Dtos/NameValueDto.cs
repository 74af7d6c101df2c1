/*
 * Holds a display name and an integer value; both can still be changed after construction.
 */
namespace SysaLix.EasyVisionSystem.Dtos
{
    /// <summary>
    /// 名称-值，供下拉列表绑定
    /// </summary>
    public class NameValueDto
    {
        public NameValueDto(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public int Value { get; set; }
    }
}
