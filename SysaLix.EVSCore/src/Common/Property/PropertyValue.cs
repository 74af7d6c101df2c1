/*
 * Holds input property values that raise a change event and recompute their property's visibility
 * from other values in the same collection. UpdateVisibility takes the value that changed plus the
 * collection, and acts only if the changed value's code appears among this property's visibility
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.Common.Property
{
    public class PropertyValue
    {
        private object _objectValue;
        public object Value {
            get {
                return _objectValue;
            }
            set {
                // Reference comparison: assigning the same object is ignored, but a freshly boxed
                // 5 over a stored 5 is a different object and still raises ValueChanged.
                if (_objectValue == value)
                {
                    return;
                }
                _objectValue = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public InputProperty Property { get; set; }

        public event EventHandler ValueChanged;

        public void UpdateVisibility(PropertyValue observedObject, PropertyValueCollection inputProperties)
        {
            // VisibilityDependencies must not be null; an empty array leaves visibility unchanged.
            if (observedObject == null || inputProperties == null || Property.VisibilityDependencies.Length == 0)
            {
                return;
            }
            if (Property.VisibilityDependencies.FirstOrDefault(x => x.Code == observedObject.Property.Code) == null)
            {
                return;
            }

            bool oldVisibilityValue = Property.Visible;
            bool newVisibilityValue = true;

            // Visible only if every dependency whose code is in the collection holds, and codes
            // missing from the collection are skipped; e.g. dependencies A == 1 and B != 2 with A
            // = 1 and B = 2 give false.
            for (int i = 0; i < Property.VisibilityDependencies.Length; i++)
            {
                var dependency = Property.VisibilityDependencies[i];
                if (inputProperties.ContainsKey(dependency.Code))
                {
                    var target = inputProperties[dependency.Code];
                    bool thisValue = false;
                    // A dependency with a null Value matches only a null target value.
                    if (dependency.VisibleWhenEqual && object.Equals(dependency.Value, target.Value))
                    {
                        thisValue = true;
                    }
                    if (!dependency.VisibleWhenEqual && !object.Equals(dependency.Value, target.Value))
                    {
                        thisValue = true;
                    }
                    newVisibilityValue &= thisValue;
                }
            }

            if (oldVisibilityValue != newVisibilityValue)
            {
                Property.Visible = newVisibilityValue;
            }
        }
    }

    public class PropertyValueCollection 
        : Dictionary<string, PropertyValue>, IPropertyValueCollection
    {

        private PropertyValueCollection _properties;

        public PropertyValueCollection()
        {

        }

        /// <summary>
        /// Entries are added by reference, so both collections share the same PropertyValue objects
        /// and a Value change through one shows in the other; pvc must not be null.
        /// </summary>
        public PropertyValueCollection(PropertyValueCollection pvc)
        {
            Clear();
            // 需要复制值
            foreach (var pv in pvc)
            {
                Add(pv.Key, pv.Value);
            }
        }


    }
}
