using System;
using System.Collections.Generic;
using System.Collections;

namespace DS1401_Config
{
    /// <summary>
    /// This class contains all devices on the intranet
    /// </summary>
    public class TargetList : IEnumerable
    {
        private List<IPConfig> targetList;

        public TargetList()
        {
            targetList = new List<IPConfig>();
        }

        /// <summary>
        /// Copy constructor. It goes through add, so duplicates in the source are dropped.
        /// </summary>
        public TargetList(TargetList t) {
            targetList = new List<IPConfig>();
            foreach(IPConfig tg in t) {
                add(tg);
            }
        }

        public bool contains(IPConfig ip) {
            foreach(IPConfig a in targetList) {
                if(a.equals(ip)) {
                    return true;
                }
            }
            
            return false;
        }

        public IPConfig get(int index) {
            return targetList[index];
        }



        /// <summary>
        /// Returns the first device where any field equals s exactly, checked in the order ip,
        /// netmask, gateway, dhcp, serial, mac. Returns null if none match. Every field must be
        /// non-null, because Equals is called on it.
        /// </summary>
        public IPConfig getWhere(string s) {
            foreach (IPConfig ip in targetList)
            {
                if (ip.getIP().Equals(s))
                {
                    return ip;
                }
                else if (ip.getNetmask().Equals(s))
                {
                    return ip;
                }
                else if (ip.getGateway().Equals(s))
                {
                    return ip;
                }
                else if (ip.getDHCP().Equals(s))
                {
                    return ip;
                }
                else if (ip.getSerial().Equals(s))
                {
                    return ip;
                }
                else if (ip.getMac().Equals(s))
                {
                    return ip;
                }
            }
            return null;
        }


        /// <summary>
        /// A given IPConfig object will be removed
        /// </summary>
        /// <param name="ip">The IP configuration</param>
        /// <returns>True  if the target IPConfig was removed, if there is no target in the target List to remove it will return false.</returns>
        public bool removeIPConfig(IPConfig ip) {
            // Only the first equal entry is removed. The method returns right after Remove, so the
            // foreach never continues over the changed list.
            foreach (IPConfig a in targetList)
            {
                if (a.equals(ip))
                {
                    targetList.Remove(a);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a given IPCofiguration to thee list. If the IPConfiguration is a duplicate it will be getting rejected
        /// </summary>
        /// <param name="ip">The IP Configuration that should be added.</param>
        /// <returns>True if the IPConfiguration was added in the list. False if it is already contained in the list.</returns>
        public bool add(IPConfig ip) {
           
            // A linear scan with IPConfig.equals. An entry with any null field never equals
            // anything, so such entries are not caught as duplicates.
            foreach (IPConfig a in targetList)
            {
                if (a.equals(ip))
                {
                    return false;
                }
            }
  
            targetList.Add(ip);
            return true;
        }

        /// <summary>
        /// The count is returned as a string, e.g. "3".
        /// </summary>
        public String length()
        {
            return targetList.Count.ToString();
        }

        public void clear()
        {
            targetList.Clear();
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new TargetListEnumerator(this);
        }

        /// <summary>
        /// Indexes the live list, so changes made during enumeration affect which items are
        /// visited.
        /// </summary>
        private class TargetListEnumerator : System.Collections.IEnumerator
        {
            private TargetList t;

            private int position = -1;

            public TargetListEnumerator(TargetList t)
            {
                this.t = t;
            }

            public bool MoveNext()
            {
                // position starts at -1, so the first MoveNext moves to index 0. An empty list
                // yields nothing.
                if (position < t.targetList.Count-1)
                {
                    position++;
                    return true;
                }
                return false;
            }

            public void Reset()
            {
                position = -1;
            }

            public object Current
            {
                get
                {
                    return t.targetList[position];
                }
            }
        }
    }
}
