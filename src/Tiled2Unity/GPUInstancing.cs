/*
 * Sets the MeshRenderer's _Color to white with Opacity as alpha, through a property block, on
 * Awake and whenever Opacity is edited, also in edit mode.
 */
using UnityEngine;

namespace Tiled2Unity
{
    [ExecuteInEditMode]
    public class GPUInstancing : MonoBehaviour
    {
        [Range(0.0f, 1.0f)]
        public float Opacity = 1.0f;

        void Awake()
        {
            SetPropertyBlock();
        }

        void OnValidate()
        {
            SetPropertyBlock();
        }

        void SetPropertyBlock()
        {
            var renderer = this.gameObject.GetComponent<MeshRenderer>();
            // With no MeshRenderer on the object, nothing is applied.
            if (renderer != null)
            {
                // A property block changes this renderer's colour without making its own material
                // copy.
                var block = new MaterialPropertyBlock();
                block.SetColor("_Color", new Color(1, 1, 1, this.Opacity));
                renderer.SetPropertyBlock(block);
            }
        }
    }
}
