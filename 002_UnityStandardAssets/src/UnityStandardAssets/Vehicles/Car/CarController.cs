/*
 * Keeps the car's speed in metres per second and changes it on each Move call from the clamped
 * throttle, footbrake and handbrake. The result is bounded between standstill and the top speed.
 * Speeds are reported in miles or kilometres per hour, as the speed type chooses. Steering only
 * sets the steer angle.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public enum SpeedType
    {
        MPH,
        KPH
    }

    /// <summary>
    /// Drives the car from the player's inputs: the speed, kept in metres per second, rises with
    /// the throttle and falls with the brakes, up to the top speed.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        private const float MphPerMetrePerSecond = 2.23693629f;
        private const float KphPerMetrePerSecond = 3.6f;

        [SerializeField] private float m_MaximumSteerAngle = 25f;
        [SerializeField] private float m_Topspeed = 50f;
        [SerializeField] private float m_Acceleration = 8f;
        [SerializeField] private float m_BrakeDeceleration = 16f;
        [SerializeField] private float m_HandbrakeDeceleration = 24f;
        /// <summary>
        /// UpdateSpeedType can change this at run time; it only affects the reported units.
        /// </summary>
        [SerializeField] private SpeedType m_SpeedType = SpeedType.KPH;

        private float m_Speed;

        public float BrakeInput { get; private set; }
        public float CurrentSteerAngle { get; private set; }

        public float CurrentSpeed
        {
            // For example, 10 m/s reads 36 in KPH and about 22.4 in MPH.
            get { return m_Speed * UnitsPerMetrePerSecond; }
        }

        public float MaxSpeed
        {
            get { return m_Topspeed * UnitsPerMetrePerSecond; }
        }

        private float UnitsPerMetrePerSecond
        {
            get { return m_SpeedType == SpeedType.MPH ? MphPerMetrePerSecond : KphPerMetrePerSecond; }
        }

        public void UpdateSpeedType(SpeedType speedType)
        {
            m_SpeedType = speedType;
        }

        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            // clamp input values
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            // The footbrake arrives as a negative value: -0.5 becomes 0.5, and any positive value
            // becomes 0.
            BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            CurrentSteerAngle = steering * m_MaximumSteerAngle;

            // For example, full throttle with half footbrake gives 8 minus 8, so the speed holds.
            var change = accel * m_Acceleration - footbrake * m_BrakeDeceleration - handbrake * m_HandbrakeDeceleration;
            // Clamping at 0 keeps braking from reversing the car. For example, a change of 8 over
            // 0.02 seconds adds 0.16 m/s.
            m_Speed = Mathf.Clamp(m_Speed + change * Time.deltaTime, 0, m_Topspeed);
        }
    }
}
