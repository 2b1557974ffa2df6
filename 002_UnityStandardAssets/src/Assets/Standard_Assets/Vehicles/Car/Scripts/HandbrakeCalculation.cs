using System;
using System.Linq;

namespace Assets.Standard_Assets.Vehicles.Car.Scripts
{
    /// <summary>
    /// This class calculates whether a handbrake should take place or not.
    /// </summary>
    public class HandbrakeCalculation
    {
        /// <summary>
        /// A 400x200 area centred on the screen, e.g. at 1920x1080 it starts at (760, 440).
        /// </summary>
        private AccelerationCalculation.Rect _handbrakeArea;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="screen">The screen of the player.</param>
        public HandbrakeCalculation(AccelerationCalculation.Rect screen)
        {
            var halfScreenWidth = screen.Width / 2;
            var halfScreenHeight = screen.Height / 2;
            this._handbrakeArea = new AccelerationCalculation.Rect(halfScreenWidth - 200, halfScreenHeight - 100, 400, 200);
        }

        /// <summary>
        /// Calculates whether the a handbrake should occur.
        /// </summary>
        /// <returns>>0 if handbrake is needed, else 0.</returns>
        /// <param name="xValue">The gaze tracked X value (in pixel).</param>
        /// <param name="yValue">The gaze tracked Y value (in pixel).</param>
        /// <param name="currentSpeed">The current cars speed.</param>
        public int CalculateHandbrake(int xValue, int yValue, float currentSpeed)
        {
            // A stopped car never gets a handbrake, so looking at the centre while stationary does
            // nothing.
            if (currentSpeed == 0)
            {
                return 0;
            }
            return this._handbrakeArea.Contains(xValue, yValue) ? 1 : 0;
        }
    }
}
