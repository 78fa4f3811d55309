// Stands in for the Colorful image effects (a renderer's post-processing): the effects only hold
// their state.
using UnityEngine;

namespace Colorful
{
    public class Glitch : MonoBehaviour
    {
    }

    public class GaussianBlur : MonoBehaviour
    {
        public int Passes;
    }
}
