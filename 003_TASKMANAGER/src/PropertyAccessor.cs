/*
 * Looks up the PropertyInfo once, in the constructor, and reuses it for every Get and Set. A
 * property the type lacks therefore fails when the accessor is built, while a missing getter or
 * setter fails only on the call that needs it. Values pass through reflection as plain objects,
 * with no conversion.
 */
using System;
using System.Reflection;

namespace TASK_MANAGER
{
    /// <summary>
    /// Reads and writes one named public property of a type through reflection.
    /// </summary>
    public class PropertyAccessor : IPropertyAccessor
    {
        private Type targetType;
        private string property;
        private PropertyInfo propertyInfo;

        /// <summary>
        /// A property that the type does not have raises PropertyAccessorException.
        /// </summary>
        public PropertyAccessor(Type targetType, string property)
        {
            this.targetType = targetType;
            this.property = property;
            // GetProperty with only a name finds public properties and matches the name with case.
            propertyInfo = targetType.GetProperty(property);
            if (propertyInfo == null)
            {
                throw new PropertyAccessorException(string.Format("Property \"{0}\" does not exist for type {1}.", property, targetType));
            }
        }

        public object Get(object target)
        {
            if (!propertyInfo.CanRead)
            {
                throw new PropertyAccessorException(string.Format("Property \"{0}\" of type {1} cannot be read.", property, targetType));
            }
            // Passing null index arguments fits properties without parameters; for a static
            // property the target is ignored.
            return propertyInfo.GetValue(target, null);
        }

        public void Set(object target, object value)
        {
            if (!propertyInfo.CanWrite)
            {
                throw new PropertyAccessorException(string.Format("Property \"{0}\" of type {1} cannot be written.", property, targetType));
            }
            // A value of the wrong type is not converted, so SetValue throws.
            propertyInfo.SetValue(target, value, null);
        }
    }
}
