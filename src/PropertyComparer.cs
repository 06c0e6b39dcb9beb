/*
 * Orders objects of type T by the value of one property read through a PropertyDescriptor, in the
 * chosen sort direction. Values that implement IComparable are compared directly. Other values
 * count as equal when Equals says so, and are otherwise ordered by their ToString text. In
 * ascending order, null values sort before all others.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace CacheCluster
{
    public sealed class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor _property;
        private bool _ascending;

        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            _property = property;
            _ascending = (direction == ListSortDirection.Ascending);
        }

        public int Compare(T x, T y)
        {
            object xValue = _property.GetValue(x);
            object yValue = _property.GetValue(y);
            int result = Compare(xValue, yValue);
            if (_ascending)
            {
                return result;
            }
            else
            {
                // Descending order negates the ascending result, so nulls move to the end; e.g.
                // null against 5 gives -1 ascending and 1 descending.
                return -result;
            }
        }

        /// <summary>
        /// Not a member of IComparer&lt;T&gt;; equality follows T's Equals, and two nulls count as
        /// equal.
        /// </summary>
        public bool Equals(T x, T y)
        {
            if (x != null) return x.Equals(y);
            return (y == null);
        }

        public int GetHashCode(T obj)
        {
            if (obj == null) return 0;
            return obj.GetHashCode();
        }

        private int Compare(object xValue, object yValue)
        {
            if (xValue == null)
            {
                if (yValue == null) return 0;
                else return -1;
            }
            else
            {
                if (yValue == null)
                {
                    return 1;
                }
                else
                {
                    IComparable comparable = xValue as IComparable;
                    if (comparable != null)
                    {
                        // CompareTo receives the other value as is, so both values need compatible
                        // types; e.g. Int32.CompareTo throws an ArgumentException when given a
                        // string.
                        return comparable.CompareTo(yValue);
                    }
                    else
                    {
                        if (xValue.Equals(yValue)) return 0;
                        // Fallback for values that are not comparable; e.g. values whose text is
                        // "a" and "b" give a negative result.
                        return xValue.ToString().CompareTo(yValue.ToString());
                    }
                }
            }
        }
    }
}
