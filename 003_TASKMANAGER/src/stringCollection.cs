/*
 * Holds strings on CollectionBase with a typed indexer and pass-through add, insert, find and
 * remove. Sort copies the items to QuickSort and writes the ascending result back in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TASK_MANAGER
{
    public class stringCollection : CollectionBase
    {
        public stringCollection()
        {

        }

        public string this[int index]
        {
            get
            {
                return (string)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// The order comes from string.CompareTo, which compares by the current culture, so it can
        /// differ from a plain ordinal character sort.
        /// </summary>
        public void Sort()
        {
            string[] arr = new string[List.Count];
            for (int i = 0; i < List.Count; i++)
            {
                arr[i] = (string)List[i];
            }

            QuickSort<string> qSortObj = new QuickSort<string>(arr);
            qSortObj.Sort();
            
            for (int i = 0; i < qSortObj.Output.Length; i++)
            {
                List[i] = qSortObj.Output[i];
            }

        }

        public int Add(string value)
        {
            // Invokes the CollectionBase.List.Add() method. 

            return (List.Add(value));
        }

        public int IndexOf(string value)
        {
            // Find the 0 based index of the requested entry. 

            return (List.IndexOf(value));
        }

        public void Insert(int index, string value)
        {
            // Insert a new entry at position index.

            List.Insert(index, value);
        }

        public void Remove(string value)
        {
            List.Remove(value);
        }

        public bool Contains(string value)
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
        /// No check here, so the inner list takes any object through the IList interface; the
        /// indexer's string cast then throws InvalidCastException on a non-string item.
        /// </summary>
        protected override void OnValidate(Object value)
        {
        }
    }
}
