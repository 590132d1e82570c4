/*
 * Abstract base for imported map layers, holding their shared Offset.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public abstract class Layer : MonoBehaviour
    {
        public Vector2 Offset;
    }
}
