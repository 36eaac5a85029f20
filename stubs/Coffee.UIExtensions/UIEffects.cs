// Stand-in for the Coffee.UIExtensions (UIEffect) plug-in: the effect components keep their state;
// nothing is drawn.
using UnityEngine;

namespace Coffee.UIExtensions
{
    /// <summary>A graphic effect (grey-out and the like) applied while the component is enabled.</summary>
    public class UIEffect : MonoBehaviour
    {
        /// <summary>How strongly the effect applies, 0 to 1.</summary>
        public float effectFactor = 1f;
    }

    /// <summary>A full-graphic transition: shown at effectFactor 1, hidden at 0.</summary>
    public class UITransitionEffect : MonoBehaviour
    {
        public float effectFactor = 1f;

        public void Show(bool reset = true)
        {
            effectFactor = 1f;
        }

        public void Hide(bool reset = true)
        {
            effectFactor = 0f;
        }
    }
}
