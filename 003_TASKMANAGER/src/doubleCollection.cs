/*
 * Holds double values on CollectionBase, with a typed indexer and pass-through add, insert, find
 * and remove. Sort, SortXY and RemoveDuplicateData reorder or rewrite the values in place.
 * OnValidate lets in only boxed doubles, so every read can unbox with a plain cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TASK_MANAGER
{
    public class doubleCollection : CollectionBase
    {

        public doubleCollection()
        {

        }

        public double this[int index]
        {
            get
            {
                return (double)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        private void ReDim<T>(ref T[] arr, int length)
        {
            T[] buf = new T[length];
            if (length > arr.Length)
            {
                Array.Copy(arr, 0, buf, 0, arr.Length);
                arr = buf;
            }
            else
            {
                Array.Copy(arr, 0, buf, 0, length);
                arr = buf;
            }
        }
        /// <summary>
        /// Keeps the first occurrence of each value at its position and overwrites later repeats
        /// with 0, leaving Count unchanged: {3, 5, 3, 7} becomes {3, 5, 0, 7}.
        /// </summary>
        public void RemoveDuplicateData()
        {
            double var;
            bool is_in = false;
            double[] arr = new double[0];

            for (int i = 0; i < List.Count; i++)
            {
                var = (double)List[i];
                for (int j = 0; j < arr.Length; j++)
                {
                    if (var == arr[j])
                    {
                        is_in = true;
                    }
                }
                if (is_in == false)
                {
                    // arr is regrown to i + 1 so the kept value lands at its own index; slots of
                    // skipped repeats stay at the default 0.
                    double[] narr = new double[i + 1];
                    if (arr != null)
                        Array.Copy(arr, narr, Math.Min(arr.Length, narr.Length));
                    arr = narr;
                    arr[i] = (double)List[i];
                }
                else
                {
                    is_in = false;
                }
            }

            // Writes arr back over the list; positions past the end of arr, which are trailing
            // repeats, get 0.
            for (int i = 0; i < List.Count; i++)
            {
                List[i] = 0d;
                if (i < arr.Length)
                {
                    List[i] = arr[i];
                }
                else
                {
                    List[i] = 0d;
                }
            }
        }


        /// <summary>
        /// Reads the list as x,y pairs with x at even indexes and bubble-sorts the pairs by x,
        /// swapping both members so each y stays with its x.
        /// </summary>
        public void SortXY()
        {
            double[] arr = new double[List.Count];
            double temp;
            double tempxy;
            for (int i = 0; i < List.Count; i++)
            {
                arr[i] = (double)List[i];
            }
            // Only pairs starting below Length - 4 are compared and only the first Length - 2
            // values are written back, so the last pair keeps its place: {5, 50, 2, 20, 9, 90}
            // gives {2, 20, 5, 50, 9, 90}.
            for (int j = 0; j < arr.Length - 2; j += 2)
                for (int k = 0; k < arr.Length - 4; k += 2)
                    if (arr[k + 2] < arr[k])
                    {
                        temp = arr[k + 2];
                        tempxy = arr[k + 3];
                        arr[k + 2] = arr[k];
                        arr[k + 3] = arr[k + 1];
                        arr[k] = temp;
                        arr[k + 1] = tempxy;
                        
                    }

            for (int x = 0; x < arr.Length - 2; x++)
            {
                List[x] = arr[x];
            }

      
        }
        /// <summary>
        /// Sorts ascending by copying into a QuickSort, which sorts its own copy, then writing
        /// Output back index by index; an empty list passes through unchanged.
        /// </summary>
        public void Sort()
        {
            double[] arr = new double[List.Count];
            for (int i = 0; i < List.Count; i++)
            {
                arr[i] = (double)List[i];
            }

            QuickSort<double> qSortObj = new QuickSort<double>(arr);
            qSortObj.Sort();
            
            for (int i = 0; i < qSortObj.Output.Length; i++)
            {
                List[i] = qSortObj.Output[i];
            }

        }

        public int Add(double value)
        {
            return (List.Add(value));
        }

        public int IndexOf(double value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, double value)
        {
            List.Insert(index, value);
        }

        public void Remove(double value)
        {
            List.Remove(value);
        }

        public bool Contains(double value)
        {
            return (List.Contains(value));
        }

        protected override void OnInsert(int index, Object value)
        {
        }

        protected override void OnRemove(int index, Object value)
        {
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
        }

        /// <summary>
        /// Compares exact runtime types, so a boxed float or int added through the IList interface
        /// is rejected with ArgumentException.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != System.Type.GetType("System.Double"))
                throw new ArgumentException("value must be of type double.", "value");
        }
    }
}
