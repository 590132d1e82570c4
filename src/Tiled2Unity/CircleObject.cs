/*
 * An imported circle object, adding nothing to TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class CircleObject : TmxObject
    {
    }
}
