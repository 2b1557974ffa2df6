/*
 * Maps a screen touch point to a signed acceleration amount for a car. The constructor splits the
 * screen at a horizontal divider into an upper acceleration area and a lower retardation area,
 * each shrunk by its margins. It then precomputes a value for every pixel into a cache, and this
 * also records the largest magnitude seen. GetAcceleration shifts the lookup row according to the
 * current speed and divides the cached value by that maximum, so results fall in [-1, 1].
 */
using System;

namespace Assets.Standard_Assets.Vehicles.Car.Scripts
{
    public class AccelerationCalculation
    {
        public struct Rect
        {
            public int X, Y, Width, Height;

            public Rect(int x, int y, int width, int height)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }

            public bool Contains(int x, int y)
            {
                // The comparisons are strict, so points lying exactly on an edge count as outside.
                return x > X && x < (X + Width) && y > Y && y < (Y + Height);
            }
        }

        public struct Margin
        {
            public int Left, Top, Right, Bottom;

            public Margin(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        }

        private readonly double[,] _accelerationCache;
        private readonly int _accelerationToRetardationDivider;
        private double _maxAccelerationValue;
        private Rect _screen;
        private Margin _accelerationBufferAtZeroSpeed;
        private Margin _retardationBufferAtZeroSpeed;
        private Rect _accelerationArea;
        private Rect _retardationArea;

        public AccelerationCalculation(Rect screen, Margin accelerationBufferAtZeroSpeed, Margin retardationBufferAtZeroSpeed, int accelerationToRetardationDivider)
        {
            _screen = screen;
            _accelerationBufferAtZeroSpeed = accelerationBufferAtZeroSpeed;
            _retardationBufferAtZeroSpeed = retardationBufferAtZeroSpeed;
            _accelerationToRetardationDivider = accelerationToRetardationDivider;
            // The acceleration area runs from the top margin down to the divider minus the bottom
            // margin, and the retardation area starts below the divider.
            _accelerationArea = new Rect
            {
                X = accelerationBufferAtZeroSpeed.Left,
                Y = accelerationBufferAtZeroSpeed.Top,
                Width = screen.Width - accelerationBufferAtZeroSpeed.Right - accelerationBufferAtZeroSpeed.Left,
                Height = accelerationToRetardationDivider - accelerationBufferAtZeroSpeed.Bottom - accelerationBufferAtZeroSpeed.Top
            };
            _retardationArea = new Rect
            {
                X = retardationBufferAtZeroSpeed.Left,
                Y = accelerationToRetardationDivider + retardationBufferAtZeroSpeed.Top,
                Width = screen.Width - retardationBufferAtZeroSpeed.Right - retardationBufferAtZeroSpeed.Left,
                Height = screen.Height - accelerationToRetardationDivider - retardationBufferAtZeroSpeed.Bottom - retardationBufferAtZeroSpeed.Top
            };

            // Filling the whole cache here also settles _maxAccelerationValue before any
            // GetAcceleration call normalizes against it.
            _accelerationCache = new double[_screen.Width, _screen.Height];
            for (var i = 0; i < _screen.Width; ++i)
            {
                for (var j = 0; j < _screen.Height; ++j)
                {
                    _accelerationCache[i, j] = CalculateAcceleration(i, j);
                }
            }
        }

        /// <summary>
        /// Returns normalized value from [-1, 1].
        /// </summary>
        /// <param name="currentSpeed">Current speed in m/s</param>
        /// <param name="maxSpeed">Max speed in m/s</param>
        /// <returns>Normalized acceleration amount</returns>
        public double GetAcceleration(float x, float y, float currentSpeed, float maxSpeed)
        {
            if (x < 0 || x >= _screen.Width)
                return 0;
            if (y < 0 || y >= _screen.Height)
                return 0;

            var yOffset = (double) y;
            var speedFactor = currentSpeed / maxSpeed;
            // Moving forward shifts the lookup row down by a quarter of the remaining distance,
            // scaled by speed. For example, height 100, bottom margin 10, y 50 and speed ratio 0.5
            // give 50 + (int)(40*0.25*0.5) = 55. A negative ratio shifts the row upward instead.
            if (speedFactor > 0)
                yOffset = y + (int) ((_screen.Height - _retardationBufferAtZeroSpeed.Bottom - y) * 0.25 * speedFactor);
            else
                yOffset = y + (int) ((y - _accelerationBufferAtZeroSpeed.Top) * 0.25 * speedFactor);

            return NormalizeAcceleration(_accelerationCache[(int) x, (int) yOffset]);
        }

        private double CalculateAcceleration(float x, float y)
        {
            var result = 0.0;
			// Pixels outside both areas, including the gap around the divider, stay at zero, and
			// retardation values are negated.
			if (_accelerationArea.Contains((int) x, (int) y))
                result = GetAccelerationValue(x, y, _accelerationArea, _accelerationBufferAtZeroSpeed, false);        
			else if (_retardationArea.Contains((int) x, (int) y))
                result = -GetAccelerationValue(x, y, _retardationArea, _retardationBufferAtZeroSpeed, true);

            if (result > _maxAccelerationValue)
                _maxAccelerationValue = result;

            return result;
        }

        private double GetAccelerationValue(float x, float y, Rect activeArea, Margin margins, bool isReverse)
        {
            // normalizedX runs from 0 to 1 across the area. normalizedY is 1 at the acceleration
            // area's top and 0 at its bottom, while for the retardation area it is 0 at its top
            // and 1 at its bottom.
            var normalizedX = (x - margins.Left)/activeArea.Width;
            var normalizedY = isReverse ? (y - margins.Top - _accelerationToRetardationDivider)/activeArea.Height : (activeArea.Height - y + margins.Top)/activeArea.Height;

            var xOffset = normalizedX - 0.5;
            var xOffsetScaled = xOffset*activeArea.Width / activeArea.Height;
            // This is the distance from the horizontal centre where normalizedY is 0, with x
            // scaled by width over height, damped to zero at the edges where normalizedY is 0 or 1
            // and at the side edges. At the centre with normalizedY 0.5 it is 0.5 * 0.841 * 0.707
            // ≈ 0.297.
            var acceleration = Math.Pow(xOffsetScaled * xOffsetScaled + normalizedY * normalizedY, 0.5)
                * Math.Pow(0.5 - Math.Abs(normalizedY - 0.5), 0.25)
                * Math.Pow(0.5 - Math.Abs(xOffset), 0.5);

            // The maximum is recorded before negation, so it covers retardation magnitudes too.
            if (acceleration > _maxAccelerationValue)
                _maxAccelerationValue = acceleration;

            return acceleration;
        }

        private double NormalizeAcceleration(double acceleration)
        {
            return acceleration/_maxAccelerationValue;
        }
    }
}
