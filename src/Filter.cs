/*
 * Parses a filter definition made of name, type, operator and value separated by single spaces. It
 * keeps the value split into parts and formats it back for display; IPConfig.checkFilter reads the
 * type, operator and parts through the getters.
 */
using System;
using System.Linq;

namespace DS1401_Config
{
    /// <summary>
    /// This class represents a filter
    /// </summary>
    public class Filter
    {
        private string name, filter, type;
        private string[] filterTypes;

        public Filter(string s)
        {
            char seperator = '.';
            name = s.Split(new char[] { ' ' })[0];
            type = s.Split(new char[] { ' ' })[1];
            // The part array has one slot for serial and dhcp, six for mac (split on ':') and four
            // for every other type (split on '.').
            switch (type)
            {
                case "serial":
                case "dhcp":
                    filterTypes = new string[1];
                    break;
                case "mac":
                    filterTypes = new string[6];
                    seperator = ':';
                    break;
                default:
                    filterTypes = new string[4];
                    break;

            }
            string[] tokens = s.Split(new char[] { ' ' });
            string[] valueParts = tokens[3].Split(new char[] { seperator });
            filter = tokens[2];
            for (int i = 0; i < valueParts.Length; i++)
            {
                filterTypes[i] = valueParts[i];
            }

        }

        /// <summary>
        /// For "f1 ip = 10.0.*.5" the parts are 10, 0, * and 5, and this returns "f1 (ip =
        /// 10.0.*.5)"; a dhcp filter leaves out the operator, as in "d (dhcp on)".
        /// </summary>
        public string getString()
        {
            string seperator;
            if (type.Equals("mac"))
            {
                seperator = ":";
            }
            else
            {
                seperator = ".";
            }

            string seperator2;
            if(type.Equals("dhcp"))
            {
                seperator2 = " ";
            }
            else
            {
                seperator2 = " "+filter+" ";
            }
            return name + " (" + type + seperator2 + String.Join(seperator, filterTypes)+")";
        }

        public string getType() {
            return type;
        }

        public string[] getFilterTypes()
        {
            return filterTypes;
        }

        public string getFilter()
        {
            return filter;
        }
    }
}
