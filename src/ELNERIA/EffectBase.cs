/*
 * Holds process-wide static state that every EffectBase shares: a flag for whether rendering is
 * under way and a cache of render textures keyed by string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELNERIA
{
    public class EffectBase : MonoBehaviour
    {
        public static bool InsideRendering
        {
            get
            {
                return _insiderendering;
            }
            set
            {
                _insiderendering = value;
            }
        }

        public static Dictionary<string, RenderTexture> AlreadyRendered = new Dictionary<string, RenderTexture>();
        static bool _insiderendering = false;
        
    }
}
