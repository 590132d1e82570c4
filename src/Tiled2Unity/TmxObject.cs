using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// Base of the Tmx object types; its subclasses are told apart by their type alone.
    /// </summary>
    public class TmxObject : MonoBehaviour
    {
    }
}
