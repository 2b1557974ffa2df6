/*
 * Makes this object follow its wheel's local movement each frame, offset from where each started
 * in Start.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Suspension : MonoBehaviour
    {
        public GameObject wheel;
        private Vector3 m_TargetOriginalPosition;
        private Vector3 m_Origin;

        private void Start()
        {
            m_TargetOriginalPosition = wheel.transform.localPosition;
            m_Origin = transform.localPosition;
        }

        private void Update()
        {
            // Example: if the wheel has dropped 0.1 in local y since Start, this object sits 0.1
            // below its origin.
            transform.localPosition = m_Origin + (wheel.transform.localPosition - m_TargetOriginalPosition);
        }
    }
}
