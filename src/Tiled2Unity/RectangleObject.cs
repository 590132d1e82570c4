/*
 * An imported rectangle object, adding nothing to TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class RectangleObject : TmxObject
    {
    }
}
