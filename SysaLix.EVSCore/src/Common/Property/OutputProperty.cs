/*
 * Describes result outputs and judges measured values against limits. OutputProperty carries an
 * output's metadata and value type. OutputPropertyValue stores one value together with
 * compensation, high and low limits and a standard value, and its Value setter converts each
 * assignment to the property's type. IsNg combines the limit checks for numbers, an expected state
 * for booleans, and a comparison with a standard string whose node ids are replaced by current
 * node values. Most members dereference Property without a null check, so it must be set before
 * they are used.
 */
using System.Collections.Generic;
using System.Linq;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.Common.Property
{
    /// <summary>
    /// 这个不仅仅是动态属性，还包含了静态属性，特别是限制上下限
    /// </summary>
    [JsonSerializeFlag("c52f5a0f-4763-43a8-b03a-715bd97c6eee")] 
    public class OutputProperty
    {
        public string Group { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public PropertyValueType ValueType { get; set; }
        /// <summary>
        /// Only when true does IsNg evaluate anything; otherwise the value is never judged NG.
        /// </summary>
        public bool IsJudgeCondition { get; set; }
    }

    public class OutputPropertyCollection 
        : Dictionary<string, OutputPropertyValue>, IOutputPropertyCollection
    {

    }

    public class OutputPropertyValue
    {
        /// <summary>
        /// Null until assigned; while it is null, the getter substitutes a default for the value
        /// type.
        /// </summary>
        private object _value;

        public object Value
        {
            get {
                // An unassigned value reads as 0, false or an empty string according to the type,
                // so the limit checks see a value rather than null; this path reads Property,
                // which must then be set.
                if (_value != null)
                {
                    return _value;
                }
                switch (Property.ValueType)
                {
                    case PropertyValueType.Enum:
                        return 0;
                    case PropertyValueType.Int:
                        return 0;
                    case PropertyValueType.Float:
                        return (float)0;
                    case PropertyValueType.Double:
                        return 0;
                    case PropertyValueType.Boolean:
                        return false;
                    case PropertyValueType.String:
                        return "";
                    default:
                        return null;
                }
            }
            set
            {
                // Without a Property the raw object is kept unconverted.
                if (Property == null)
                {
                    _value = value;
                }
                else
                {
                    switch (Property.ValueType)
                    {
                        case PropertyValueType.Enum:
                            // Enum needs a boxed int: the unboxing cast throws
                            // InvalidCastException for other types and NullReferenceException for
                            // null.
                            _value = (int)value;
                            break;
                        case PropertyValueType.Int:
                            // Numeric types add CompensationValue to every assigned value; e.g. a
                            // Float output assigned 1.5 with compensation 0.2 stores 1.7.
                            _value = value.ParseInt(0) + CompensationValue.ParseInt(0);
                            break;
                        case PropertyValueType.Float:
                            _value = value.ParseFloat(0.0f) + CompensationValue.ParseFloat(0);
                            break;
                        case PropertyValueType.Double:
                            _value = value.ParseDouble(0.0) + CompensationValue.ParseDouble(0);
                            break;
                        case PropertyValueType.Boolean:
                            _value = value.ParseBool(false);
                            break;
                        case PropertyValueType.String:
                            _value = value?.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public object CompensationValue { get; set; }

        public object HighLimit { get; set; }
        public object LowerLimit { get; set; }

        public object StandValue { get; set; }


        public OutputProperty Property { get; set; }

        public bool IsGreaterThanHighLimit()
        {
            // An unset limit disables this check. The comparison is strict: an Int with HighLimit
            // 10 gives true for Value 12 and false for 10, and types other than Int, Float and
            // Double fall through to false.
            if (HighLimit == null || Value == null)
            {
                return  false;
            }
            var valueType = Property.ValueType;
            switch (valueType)
            {
                case PropertyValueType.Int:
                    var highInt = HighLimit.ParseInt(0);
                    return Value.ParseInt(0) > highInt;
                case PropertyValueType.Float:
                    var highfloat = HighLimit.ParseFloat(0.0f);
                    return Value.ParseFloat(0.0f) > highfloat;
                case PropertyValueType.Double:
                    var highdouble = HighLimit.ParseDouble(0.0);
                    return Value.ParseDouble(0.0) > highdouble;
            }
            return false;
        }
        public bool IsLessThanLowLimit()
        {
            // Mirrors the high check with the comparison reversed, so a value equal to the limit
            // passes.
            if (LowerLimit == null || Value == null)
            {
                return false;
            }
            var valueType = Property.ValueType;
            switch (valueType)
            {
                case PropertyValueType.Int:
                    var lowInt = LowerLimit.ParseInt(0);
                    return Value.ParseInt(0) < lowInt;
                case PropertyValueType.Float:
                    var lowfloat = LowerLimit.ParseFloat(0.0f);
                    return Value.ParseFloat(0.0f) < lowfloat;
                case PropertyValueType.Double:
                    var lowdouble = LowerLimit.ParseDouble(0.0);
                    return Value.ParseDouble(0.0) < lowdouble;
            }
            return false;
        }

        public bool IsNg()
        {
            bool ng = false;
            if (Property.IsJudgeCondition)
            {
                switch (Property.ValueType)
                {
                    case PropertyValueType.Int:
                    case PropertyValueType.Double:
                    case PropertyValueType.Float:
                        // NG when the value lies outside [LowerLimit, HighLimit]: with High 10 and
                        // Low 2, values 1 and 11 are NG while 2 and 10 pass, and a null bound
                        // leaves that side open.
                        ng = IsGreaterThanHighLimit() || IsLessThanLowLimit();
                        break;
                    case PropertyValueType.Boolean:
                        {
                            // A boolean's expected state is read from HighLimit, or from
                            // LowerLimit when HighLimit is null; with neither set, the value
                            // cannot be NG.
                            if (HighLimit != null)
                            {
                                ng = Value.ParseBool(false) != HighLimit.ParseBool(false);
                            }
                            else if (LowerLimit != null)
                            {
                                ng = Value.ParseBool(false) != LowerLimit.ParseBool(false);
                            }
                        }
                        break;
                    case PropertyValueType.String:
                        {
                            // An empty standard disables the check; otherwise the value's text
                            // must equal the standard after node substitution, e.g. standard "OK"
                            // with value "FAIL" is NG.
                            if (!string.IsNullOrEmpty(StandValue?.ToString()))
                            {
                                ng = Value?.ToString() != ParseStandValue(StandValue.ToString());
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return ng;
        }

        /// <summary>
        /// Replaces every occurrence of each node id, from GetGlobalDetectLuaNodes, found in
        /// standRule with that node's current value as text, so a rule naming a node whose value is
        /// 42 becomes "42". Containment is tested on the original rule, replacements apply in list
        /// order to the running result, and nodes with a null value are left as written.
        /// </summary>
        private string ParseStandValue(string standRule)
         {
            if (string.IsNullOrEmpty(standRule))
                return standRule;

            string outValue = standRule;

            // 先查找检测中的lua节点
            var luaNodeValues = ScriptLua.EVSDataMgr.GetGlobalDetectLuaNodes();
            foreach (var lua in luaNodeValues)
            {
                if (standRule.Contains(lua.Id))
                {
                    if (lua?.Value != null)
                        outValue = outValue.Replace(lua.Id, lua.Value.ToString());
                }
            }

            return outValue;
        }

        public void ResetValue()
        {
            // Assignments go through the Value setter, so numeric types get CompensationValue
            // added: an Int with compensation 5 reads 5 after a reset.
            switch (Property.ValueType)
            {
                case PropertyValueType.Int:
                case PropertyValueType.Double:
                case PropertyValueType.Enum:
                case PropertyValueType.Float:
                    Value = 0;
                    break;
                case PropertyValueType.Boolean:
                    Value = false;
                    break;
                case PropertyValueType.String:
                    Value = "";
                    break;
                default:
                    break;
            }
        }

        public void Reset(bool resetAll = false)
        {
            ResetValue();
            if (resetAll)
            {
                switch (Property.ValueType)
                {
                    case PropertyValueType.Int:
                    case PropertyValueType.Double:
                    case PropertyValueType.Enum:
                    case PropertyValueType.Float:
                        // Numeric bounds are zeroed only if already set, so an unset limit stays
                        // null and keeps its check disabled; Boolean and String bounds are always
                        // overwritten, which turns an unset boolean limit into an expected false.
                        if (HighLimit != null)
                            HighLimit = 0;
                        if (LowerLimit != null)
                            LowerLimit  = 0;
                        if (StandValue != null)
                            StandValue  = 0;
                        if (CompensationValue != null)
                            CompensationValue = 0;
                        break;
                    case PropertyValueType.Boolean:
                        HighLimit = false;
                        LowerLimit = false;
                        StandValue = false;
                        CompensationValue = false;
                        break;
                    case PropertyValueType.String:
                        HighLimit = "";
                        LowerLimit = "";
                        StandValue = "";
                        CompensationValue = "";
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Subclass that only adds its own serialization flag and otherwise behaves as OutputProperty.
    /// </summary>
    [JsonSerializeFlag("cd96030e-7192-4895-b00b-a4c4732e46d3")]
    public class PhysicalUnitOutputProperty : OutputProperty
    {
    }
}
