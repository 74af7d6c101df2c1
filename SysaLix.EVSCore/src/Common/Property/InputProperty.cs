/*
 * Holds the metadata of one configurable input: identity, value type, editor, range and defaults,
 * an optional ROI link, and a Visible flag that notifies listeners whenever it is set.
 */
using System;

namespace SysaLix.EVSCore.Common.Property
{
    public class InputProperty
    {

        /// <summary>
        /// Starts at -1 until a caller assigns an index.
        /// </summary>
        public int RoiToolIndex { get; set; } = -1;

        public string Group { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public PropertyValueType ValueType { get; set; }

        public IPropertyValueEditor ValueEditor { get; set; }

        public EnumItem[] EnumItems { get; set; }

        public object DefaultValue { get; set; }

        public object MaxValue { get; set; }

        public object MinValue { get; set; }

        public bool IsRoiProperty { get; set; }

        public string RoiPropertyName { get; set; }

        public bool IsAdvanced { get; set; }

        #region 可见性

        /// <summary>
        /// Starts as an empty array so callers can enumerate it without a null check.
        /// </summary>
        public VisibilityDependency[] VisibilityDependencies { get; set; } = new VisibilityDependency[0];

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            // Raises VisibilityChanged on every assignment, even when the value does not change.
            set
            {
                _visible = value;
                VisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibilityChanged;

        #endregion 可见性
    }
}
