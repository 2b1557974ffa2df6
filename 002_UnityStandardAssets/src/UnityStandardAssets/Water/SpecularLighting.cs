/*
 * Copies an assigned light's forward direction every frame into the water material's
 * _WorldLightDir vector, in the editor as well.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [RequireComponent(typeof (WaterBase))]
    [ExecuteInEditMode]
    public class SpecularLighting : MonoBehaviour
    {
        public Transform specularLight;
        private WaterBase m_WaterBase;

        public void Start()
        {
            m_WaterBase = (WaterBase) gameObject.GetComponent(typeof (WaterBase));
        }


        public void Update()
        {
            // The reference is fetched again while null, so Update does not depend on Start having
            // set it.
            if (!m_WaterBase)
            {
                m_WaterBase = (WaterBase) gameObject.GetComponent(typeof (WaterBase));
            }

            // Nothing is set while no light is assigned or WaterBase has no shared material.
            if (specularLight && m_WaterBase.sharedMaterial)
                m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
        }
    }
}
