using UnityEngine;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// The water's material, shared by its renderers.
    /// </summary>
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;
    }
}
