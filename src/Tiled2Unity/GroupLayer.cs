using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// Its type alone marks a group layer. Offset comes from Layer.
    /// </summary>
    public class GroupLayer : Layer
    {
        // Intentionally blank so as to differentiate between ObjectLayer and GroupLayer classes
    }
}
