// Stand-in for uLink, the networking add-on: the game plays offline, so every view is this
// player's own.
namespace uLink
{
    public class NetworkView : UnityEngine.MonoBehaviour
    {
        public bool isMine => true;
    }
}
