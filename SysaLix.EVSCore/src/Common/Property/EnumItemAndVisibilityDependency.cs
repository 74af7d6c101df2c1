/*
 * Holds an enum option's name and value, printed as Value_Name, and a rule tying visibility to
 * another property's value.
 */
namespace SysaLix.EVSCore.Common.Property
{
    public class EnumItem
    {
        public string Name { get; set; }
        public int Value { get; set; }

        public override string ToString()
        {
            return Value.ToString() + "_" + Name;
        }
    }

    public class VisibilityDependency
    {
        public string Code;
        public object Value;
        public bool VisibleWhenEqual = true;

    }

}
