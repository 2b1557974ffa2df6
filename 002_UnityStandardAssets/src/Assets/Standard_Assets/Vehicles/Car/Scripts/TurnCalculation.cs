using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Standard_Assets.Vehicles.Car.Scripts
{
    /// <summary>
    /// This class calculates how sharply the car has to turn (steering angle between 0 and 1)
    /// </summary>
    public class TurnCalculation
    {
        /// <summary>
        /// A queue with the last x values, to smooth transition between left to right
        /// </summary>
        private Queue<double> _xMovingAverage = new Queue<double>();

        /// <summary>
        /// Calculates the steering angle
        /// </summary>
        /// <param name="xValue">The gaze tracked x position.</param>
        /// <param name="currentSpeed">The current cars speed.</param>
        /// <param name="maxSpeed">The max speed the car is able to drive.</param>
        /// <param name="turnCoeff">Turn curve coefficient.</param>
        public double CalculateTurn(double xValue, float currentSpeed, float maxSpeed, float turnCoeff)
        {
            // Result is sign(avg) * |avg|^turnCoeff * speedCoefficient; e.g. avg 0.25, turnCoeff
            // 1.0625, at rest gives about 0.229 * 2.8782 ≈ 0.66.
            float normalizedSpeed = currentSpeed / maxSpeed;

            // Steering shrinks with speed: 2.8782 at rest, 1.6851 - 4.1282 + 2.8782 = 0.4351 at
            // max speed.
            double speedCoefficient = 1.6851 * normalizedSpeed * normalizedSpeed - 4.1282 * normalizedSpeed + 2.8782;

            // Problem: gaze input is very variable to add a moving average
            double movingAverageX = GetAverageValue(xValue);

            // multiply with speed coefficent

            // turnCoeff: with higher values, position values closer to the centre has to go.
            return Math.Sign(movingAverageX) * Math.Pow( Math.Abs(movingAverageX), turnCoeff) * speedCoefficient;
        }

        /// <summary>
        /// Calculates the moving average between the last x- values
        /// </summary>
        /// <param name="newValue">the newest x value</param>
        /// <returns>the average x value of all past and the current values</returns>
        private double GetAverageValue(double newValue)
        {
            _xMovingAverage.Enqueue(newValue);
            // Averages the last 3 samples (fewer on the first calls), e.g. 0.1, 0.2, 0.6 gives
            // 0.3; the queue is never empty when averaged.
            while (_xMovingAverage.Count > 3)
            {
                _xMovingAverage.Dequeue();
            }
            return _xMovingAverage.Average();
        }
    }
}
