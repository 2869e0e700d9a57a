/*
 * Orders two items of T by one property value, which it reads through the given PropertyAccessor.
 * The constructor fixes the direction and takes the conversion from the runtime type of a sample
 * object, so one comparer can be handed to List<T>.Sort or any other IComparer<T> consumer. Each
 * Compare call reads both values, converts them by that type and compares them. Descending order
 * swaps the operands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace TASK_MANAGER
{
    public class TypedComparer<T> : IComparer<T>
    {
        private string prop;
        /// <summary>
        /// Runtime type of the sample passed to the constructor; Compare switches on its short Name
        /// (such as "Int32"), not on T or on the property's own type.
        /// </summary>
        private Type type;
        private bool asc = true;
        /// <summary>
        /// Reads the compared value from each item; Compare calls it once per item, twice per
        /// comparison.
        /// </summary>
        PropertyAccessor propertyAccessor1;
        /// <summary>
        /// Date layouts, tried in order when the type is DateTime; the / and : stand for the
        /// current culture's date and time separators, so a culture with other separators rejects
        /// slash-separated text.
        /// </summary>
        private string [] arrFormat;

        public TypedComparer(string prop_s, object obj_s, PropertyAccessor acc, bool asc_)
        {
            asc = asc_;
            prop = prop_s;
            // obj_s must not be null, since GetType is called on it here.
            type = obj_s.GetType();
            propertyAccessor1 = acc;

            arrFormat = new string[]{ "MM/dd/yyyy HH:mm:ss",
                "dd/MM/yyyy HH:mm:ss"};
        }

        public int Compare(T obj1,T obj2)
        {   
            object o1 = null;
            object o2 = null;
            // Ascending compares the first value against the second; the else branch repeats every
            // case with the operands swapped, so for values 5 and 12 ascending returns a negative
            // number and descending a positive one.
            if (asc)
            {
                switch (type.Name)
                {
                    case "String":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            // Compares the ToString forms with culture-aware string.CompareTo, so
                            // numbers held as text sort as text: "10" comes before "9".
                            return o1.ToString().CompareTo(o2.ToString());
                        }
                    case "DateTime":
                         {
                             o1 = propertyAccessor1.Get(obj1);
                             o2 = propertyAccessor1.Get(obj2);
                             // Text that fits both layouts, such as one whose day and month are
                             // both 12 or less, is read by the first, month-first layout; text
                             // that fits neither throws FormatException.
                             DateTime d1 = DateTime.ParseExact(o1.ToString(), arrFormat,
                             System.Globalization.CultureInfo.CurrentCulture,
                                           DateTimeStyles.AssumeUniversal);

                             DateTime d2 = DateTime.ParseExact(o2.ToString(), arrFormat,
                             System.Globalization.CultureInfo.CurrentCulture,
                                           DateTimeStyles.AssumeUniversal);
                             return d1.CompareTo(d2);
                         }

                    case "Int32":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            // Convert.ToInt32 turns a null property value into 0, and a value
                            // outside the Int32 range throws OverflowException.
                            return Convert.ToInt32(o1).CompareTo(Convert.ToInt32(o2));
                        }

                    case "Int16":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            // A value outside -32768..32767 throws OverflowException here.
                            return Convert.ToInt16(o1).CompareTo(Convert.ToInt16(o2));
                        }

                    case "Int64":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToInt64(o1).CompareTo(Convert.ToInt64(o2));
                        }

                    case "Double":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToDouble(o1).CompareTo(Convert.ToDouble(o2));
                        }

                    case "Decimal":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToDecimal(o1).CompareTo(Convert.ToDecimal(o2));
                        }

                    default:
                        // Any other type name, for example Boolean or a custom class, makes
                        // Compare throw on every call.
                        throw new ArgumentException("Not Property provided ...");
                }
            }
            else
            {
                switch (type.Name)
                {
                    case "String":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return o2.ToString().CompareTo(o1.ToString());
                        }
                    case "DateTime":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            DateTime d1 = DateTime.ParseExact(o1.ToString(), arrFormat,
                            System.Globalization.CultureInfo.CurrentCulture,
                                          DateTimeStyles.AssumeUniversal);

                            DateTime d2 = DateTime.ParseExact(o2.ToString(), arrFormat,
                            System.Globalization.CultureInfo.CurrentCulture,
                                          DateTimeStyles.AssumeUniversal);
                            return d2.CompareTo(d1);
                        }
                    case "Int32":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToInt32(o2).CompareTo(Convert.ToInt32(o1));
                        }

                    case "Int16":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToInt16(o2).CompareTo(Convert.ToInt16(o1));
                        }

                    case "Int64":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToInt64(o2).CompareTo(Convert.ToInt64(o1));
                        }

                    case "Double":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToDouble(o2).CompareTo(Convert.ToDouble(o1));
                        }

                    case "Decimal":
                        {
                            o1 = propertyAccessor1.Get(obj1);
                            o2 = propertyAccessor1.Get(obj2);
                            return Convert.ToDecimal(o2).CompareTo(Convert.ToDecimal(o1));
                        }

                    default:
                        throw new ArgumentException("Not Property provided ...");
                }
            }
        }
    }
}
