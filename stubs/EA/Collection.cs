// Stands in for Enterprise Architect (EA): the Collection of EA's automation interface.
// Items added with AddNew + Update are seen when enumerating only after Refresh(), as in EA.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EA
{
    public class Collection : IEnumerable
    {
        internal readonly List<object> All = new List<object>();
        private readonly Func<string, string, object> create;
        private List<object> view;

        internal Collection(Func<string, string, object> create)
        {
            this.create = create;
        }

        internal static Collection Of(IEnumerable<object> items)
        {
            var c = new Collection(null);
            c.All.AddRange(items);
            return c;
        }

        private List<object> View => view ?? (view = new List<object>(All));

        public IEnumerator<dynamic> GetEnumerator() => View.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public short Count => (short)View.Count;

        public dynamic AddNew(string Name, string Type)
        {
            if (create == null) throw new NotSupportedException("AddNew is not supported on this collection");
            return create(Name ?? "", Type ?? "");
        }

        public dynamic GetAt(short index) => View[index];

        public dynamic GetByName(string Name) =>
            View.FirstOrDefault(o => (string)(o.GetType().GetProperty("Name") ?? o.GetType().GetProperty("Tag")).GetValue(o) == Name);

        public void Refresh()
        {
            view = null;
        }

        internal void Add(object item)
        {
            if (!All.Contains(item)) All.Add(item);
        }

        // Added by EA itself (profile tags): seen at once, also in a collection already read.
        internal void AddSeen(object item)
        {
            Add(item);
            if (view != null && !view.Contains(item)) view = new List<object>(view) { item };
        }

        internal void Remove(object item)
        {
            All.Remove(item);
        }
    }
}
