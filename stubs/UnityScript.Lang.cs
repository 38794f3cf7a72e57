// Stand-in for UnityScript.Lang, the runtime of Unity's JavaScript, whose Array the scripts
// converted from it still use.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
    }
}
