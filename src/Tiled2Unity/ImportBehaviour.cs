using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// This is a special type of behaviour that exists for only LEFT BEHIND after a Tiled2Unity XML asset has been imported.
    /// This should not exist in a Scene. It *should* be deleted right away after being imported.
    /// If it is present then there was an error while attempting to import the Tiled2Unity XML asset.
    /// </summary>
    public class ImportBehaviour : MonoBehaviour
    {
        public string Tiled2UnityXmlPath = string.Empty;
        /// <summary>
        /// This default marks an exporter version that was never filled in.
        /// </summary>
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";


        /// <summary>
        /// Logs an error every frame while this object remains, so a leftover import object cannot
        /// go unnoticed.
        /// </summary>
        void Update()
        {
            Debug.LogError(string.Format("ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", this.Tiled2UnityXmlPath, this.gameObject.name));
        }
    }
}
