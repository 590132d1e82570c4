/*
 * Loops a timer over TotalAnimationTime and turns the MeshRenderer on only while the timer is from
 * StartTime up to, but not including, StartTime + Duration.
 */
using UnityEngine;

namespace Tiled2Unity
{
    // TileAnimator animates the 'enabled' property of a MeshRender to give the illusion of animation
    public class TileAnimator : MonoBehaviour
    {
        public float StartTime = -1;
        public float Duration = -1;
        public float TotalAnimationTime = -1;

        private float timer = 0;
        private MeshRenderer meshRenderer = null;

        private void Awake()
        {
            this.meshRenderer = GetComponent<MeshRenderer>();
        }

        private void Start()
        {
            this.timer = 0;
        }

        private void Update()
        {
            this.timer += Time.deltaTime;

            // A loop rather than a single subtraction keeps a long frame inside the cycle; for
            // example, a total of 1.0 turns a timer of 2.3 into 0.3. A total of zero or less turns
            // wrapping off.
            while (this.TotalAnimationTime > 0 && this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            // With StartTime 0.2 and Duration 0.1, the mesh shows while the timer is from 0.2 up
            // to 0.3.
            this.meshRenderer.enabled = (this.timer >= this.StartTime) &&
                                        (this.timer < this.StartTime + this.Duration);
        }
    }
}
