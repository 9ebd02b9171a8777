// Stand-in for the shared parts of the Prime31 plugins (not rebuilt): the error the social plugins
// report, the REST verb enum and the logging helper. Utils.logObject prints with Debug.Log.
using System.Collections;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public string message;

        public P31Error(string message)
        {
            this.message = message;
        }

        public override string ToString()
        {
            return message;
        }
    }

    public enum HTTPVerb
    {
        GET,
        POST,
        DELETE
    }

    public static class Utils
    {
        /// <summary>Prints the object; a list or other collection is printed one element a line.</summary>
        public static void logObject(object obj)
        {
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj);
                return;
            }
            foreach (object item in items)
            {
                Debug.Log(item);
            }
        }
    }
}
