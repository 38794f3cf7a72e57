// Stand-in for UnityScript.Lang, the runtime of Unity's JavaScript, which scripts converted from it
// still call: its Array, the loop helpers and the length extension.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

        /// <summary>Writes a loop variable back into a collection of values; the scripts' loops hold
        /// references, so there is nothing to write.</summary>
        public static void Update(IEnumerator e, object value)
        {
        }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }
}
