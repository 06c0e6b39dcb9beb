/*
 * Lets a DataGridView bound to the list sort by clicking a column, and shows extra computed
 * columns. The grid asks ITypedList.GetItemProperties for its columns, which yields T's public
 * properties followed by every descriptor added through AddVirtualProperty. A header click reaches
 * ApplySortCore, which reorders the wrapped List<T> in place and remembers the property and
 * direction for the Core getters. It then raises a Reset so the grid redraws all rows.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace CacheCluster
{
    /// <summary>
    /// A BindingList that a bound DataGridView can sort by any column through PropertyComparer,
    /// and that shows read-only virtual columns beside the public properties of T.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>, ITypedList
    {
        /// <summary>
        /// Called with the row's item and the column's name, so one delegate can serve several
        /// virtual columns.
        /// </summary>
        public delegate object GetVirtualValue(T item, string name);

        /// <summary>
        /// Kept in insertion order, which is the order in which the virtual columns follow T's own
        /// properties.
        /// </summary>
        private List<PropertyDescriptor> virtualProperties = new List<PropertyDescriptor>();
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        public SortableBindingList(List<T> list)
            : base(list)
        {
        }

        /// <summary>
        /// Must be called before the list is bound, since the grid reads its columns when bound.
        /// </summary>
        public void AddVirtualProperty(string name, string displayName, Type type, GetVirtualValue getter, Attribute[] attributes)
        {
            virtualProperties.Add(new VirtualPropertyDescriptor(name, displayName, type, getter, attributes));
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        /// <summary>
        /// The cast holds because the constructor hands its List&lt;T&gt; to the base, which keeps
        /// that list as Items rather than a copy, so sorting it reorders what the grid shows.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            ((List<T>)Items).Sort(new PropertyComparer<T>(prop, direction));
            isSorted = true;
            sortProperty = prop;
            sortDirection = direction;
            // A Reset with index -1 tells the bound grid that every row may have moved.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Only the flag is cleared; the items keep their sorted order and sortProperty keeps
            // its last value.
            isSorted = false;
        }

        /// <summary>
        /// listAccessors is not consulted, so the same set of columns is returned at every level.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(typeof(T)))
                properties.Add(p);
            properties.AddRange(virtualProperties);
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }

        private sealed class VirtualPropertyDescriptor : PropertyDescriptor
        {
            private string displayName;
            private Type type;
            private GetVirtualValue getter;

            internal VirtualPropertyDescriptor(string name, string displayName, Type type, GetVirtualValue getter, Attribute[] attributes)
                : base(name, attributes)
            {
                this.displayName = displayName;
                this.type = type;
                this.getter = getter;
            }

            public override string DisplayName
            {
                get { return displayName; }
            }

            public override Type ComponentType
            {
                get { return typeof(T); }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override Type PropertyType
            {
                get { return type; }
            }

            public override object GetValue(object component)
            {
                // The getter receives this descriptor's Name, not its DisplayName, as the key.
                return getter((T)component, Name);
            }

            public override void SetValue(object component, object value)
            {
                throw new NotSupportedException();
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
