using UnityEngine;

namespace Tiled2Unity
{
    // Intentionally blank so as to differentiate between TileLayer and GroupLayer classes
    public class TileLayer : Layer
    {
    }
}
