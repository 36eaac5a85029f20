// Stand-in for the Coffee.UIExtensions (UIEffect) plug-in: empty effect components; Show and Hide
// draw nothing and keep no state.
using UnityEngine;

namespace Coffee.UIExtensions
{
    /// <summary>A graphic effect (grey-out and the like) applied while the component is enabled.</summary>
    public class UIEffect : MonoBehaviour
    {
    }

    /// <summary>A full-graphic transition, shown or hidden.</summary>
    public class UITransitionEffect : MonoBehaviour
    {
        public void Show(bool reset = true)
        {
        }

        public void Hide(bool reset = true)
        {
        }
    }
}
