/*
 * Keeps an x and y sensitivity, given as doubles and stored as floats, next to a list of past
 * positions and a last position. Averaging a list of points works component by component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class EyeSmoothingFilter
    {
        private readonly List<Vector2> _positionHistory = new List<Vector2>();
        private Vector2 _lastPosition;
        private Vector2 _sensitivity;

        public EyeSmoothingFilter(double xSensitivity, double ySensitivity)
        {
            _sensitivity = new Vector2((float)xSensitivity, (float)ySensitivity);
        }

        /// <summary>
        /// Method for returning the average of the list of points
        /// </summary>
        private static Vector2 AverageCoordinates(List<Vector2> inputList)
        {
            // Returning the origin here keeps Enumerable.Average from throwing on an empty
            // sequence. For (0,0) and (2,4) the result is (1,2).
            if (inputList.Count == 0)
            {
                return new Vector2(0, 0);
            }
            var averageX = inputList.Average(eyePosition => eyePosition.x);
            var averageY = inputList.Average(eyePosition => eyePosition.y);

            return new Vector2(averageX, averageY);
        }
    }
}
