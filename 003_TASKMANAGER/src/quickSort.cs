using System;

namespace TASK_MANAGER
{
    public partial class QuickSort<T> where T : IComparable
    {
        private T[] input;

        /// <summary>
        /// Copies the input element by element, so the caller's array is left unsorted.
        /// </summary>
        public QuickSort(T[] values)
        {
            input = new T[values.Length];
            for (int i = 0; i < values.Length; i++)
                input[i] = values[i];
        }

        /// <summary>
        /// Returns the internal array itself. Changes to it affect any later Sort call.
        /// </summary>
        public T[] Output
        {
            get { return input; }
        }

        // Will be called by users to start
        // the sorting process
        public void Sort()
        {
            Sorting(0, input.Length - 1);
        }

        // This is the recursive function that
        // implements quick sort
        public void Sorting(int beg, int end)
        {
            // A one-element range is already sorted.
            if (end == beg)
                return;

            int pivotPoint = getPivotPoint(beg, end);

            // Each side is sorted only if it is non-empty, so no call made from here has beg
            // greater than end.
            if (pivotPoint > beg)
                Sorting(beg, pivotPoint - 1);
            if (pivotPoint < end)
                Sorting(pivotPoint + 1, end);
        }

        /// <summary>
        /// Partitions input[beg..end] around its first item and returns the index where that item
        /// ends up: every smaller item stands left of it, the others right. An empty or one-item
        /// range returns beg.
        /// </summary>
        private int getPivotPoint(int beg, int end)
        {
            if (beg >= end)
                return beg;

            T pivot = input[beg];
            int pivotPoint = beg;
            for (int i = beg + 1; i <= end; i++)
            {
                if (input[i].CompareTo(pivot) < 0)
                {
                    pivotPoint++;
                    Swap(pivotPoint, i);
                }
            }
            Swap(beg, pivotPoint);
            return pivotPoint;
        }

        private void Swap(int i, int j)
        {
            T temp = input[i];
            input[i] = input[j];
            input[j] = temp;
        }
    }
}
