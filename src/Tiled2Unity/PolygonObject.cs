/*
 * An imported polygon object, adding nothing to TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class PolygonObject : TmxObject
    {
    }
}
