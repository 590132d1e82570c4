/*
 * An imported polyline object, adding nothing to TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class PolylineObject : TmxObject
    {
    }
}
