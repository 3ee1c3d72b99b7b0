// Stand-in for the Prime31 result logger: prints a request's result, Hashtables and ArrayLists
// spelled out, on one line.
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
    public static class ResultLogger
    {
        public static void logObject(object result)
        {
            PluginCalls.Add("ResultLogger.logObject {0}", Format(result));
        }

        static string Format(object value)
        {
            List<string> items = new List<string>();
            if (value is Hashtable)
            {
                foreach (DictionaryEntry entry in (Hashtable)value)
                {
                    items.Add(entry.Key + ": " + Format(entry.Value));
                }
                return "{ " + string.Join(", ", items) + " }";
            }
            if (value is ArrayList)
            {
                foreach (object item in (ArrayList)value)
                {
                    items.Add(Format(item));
                }
                return "[ " + string.Join(", ", items) + " ]";
            }
            return value == null ? "null" : value.ToString();
        }
    }
}
