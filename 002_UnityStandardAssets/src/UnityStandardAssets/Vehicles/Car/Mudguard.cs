using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Mudguard : MonoBehaviour
    {
        public CarController carController;
		private Quaternion m_OriginalRotation; // A base for the target rotation
		
		// Use this for initialization
		private void Start ()
		{
			// Captured once so each frame applies the steer angle to the original pose instead of
			// adding up.
			m_OriginalRotation = transform.localRotation;
		}
		
		// Update is called once per frame
		private void Update ()
		{
			//rotate in accordance with steering
			transform.localRotation = m_OriginalRotation*Quaternion.Euler (0, carController.CurrentSteerAngle, 0);
		}
    }
}
