/*
 * Extends List<T> with thin wrappers that forward to the base list, plus a method that reads a
 * property of the item at a given index through a PropertyAccessor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TASK_MANAGER
{
    public class MT_ListTyped<T> : List<T> 
    {
        public Object GetPropertyValue(PropertyAccessor acc, int i)
        {
            // An index outside 0..Count-1 throws from the List<T> indexer before the accessor
            // runs.
            return acc.Get(this[i]);
        }
        public virtual int IndexOff(T item)
        {
            return base.IndexOf(item);
        }
        public virtual void Removet(T item)
        {
            base.Remove(item);
        }
        /// <summary>
        /// Goes through the non-generic ICollection.CopyTo so the target can be an untyped Array,
        /// whose element type must accept T.
        /// </summary>
        public virtual void CopyTo(Array array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }
        public virtual void AddRange(MT_ListTyped<T> collection)
        {
            base.AddRange(collection);
        }
        public virtual void AddRange(T[] collection)
        {
            base.AddRange(collection);
        }
        public virtual bool Contains(T item, string prop)
        {
            return base.Contains(item);
        }
        public int Compare(T obj1, T obj2)
        {   
            return 0;
        }
    }
}
