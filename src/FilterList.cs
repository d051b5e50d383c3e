using System;
using System.Collections.Generic;
using System.Collections;

namespace DS1401_Config
{
    /// <summary>
    /// This class contains all filters the found devices are checked against
    /// </summary>
    public class FilterList : IEnumerable
    {
        private List<Filter> filterList;

        public FilterList()
        {
            filterList = new List<Filter>();
        }

        /// <summary>
        /// Adds the filter that the string describes, e.g. "f1 ip = 192.168.*.1" (see Filter).
        /// </summary>
        public void add(string s) {
            filterList.Add(new Filter(s));
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return filterList.GetEnumerator();
        }
    }
}
