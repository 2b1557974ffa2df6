/*
 * Pins down the gaze-driven control rules and the car's response to them. Acceleration, turn and
 * handbrake calculators get fixed inputs and must give exact or ranged outputs. A CarController
 * built in a test scene is then driven through Move calls, with its speed read first in the
 * default unit and then in MPH.
 */
using Assets.Standard_Assets.Vehicles.Car.Scripts;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RulesTests
{
    [Fact]
    public void AccelerationComesFromTheUpperBandAndBrakingFromTheLower()
    {
        var none = new AccelerationCalculation.Margin(0, 0, 0, 0);
        var acceleration = new AccelerationCalculation(new AccelerationCalculation.Rect(0, 0, 200, 100), none, none, 50);

        // With the divider at 50, row 25 lies in the upper band and accelerates, while row 75 in
        // the lower band brakes.
        Assert.InRange(acceleration.GetAcceleration(100, 25, 0, 1), 0.5, 1);
        Assert.InRange(acceleration.GetAcceleration(100, 75, 0, 1), -1, -0.5);
        // A gaze left of the rect at x -1, or on its bottom row 100, gives 0.
        Assert.Equal(0, acceleration.GetAcceleration(-1, 25, 0, 1));
        Assert.Equal(0, acceleration.GetAcceleration(100, 100, 0, 1));
        // At full speed the sampled row moves down, so the same gaze brakes instead.
        Assert.True(acceleration.GetAcceleration(100, 40, 0, 1) > 0);
        Assert.True(acceleration.GetAcceleration(100, 40, 1, 1) < 0);

        // With the divider off the middle, the upper band still ends at it.
        var highDivider = new AccelerationCalculation(new AccelerationCalculation.Rect(0, 0, 200, 100), none, none, 30);
        Assert.True(highDivider.GetAcceleration(100, 15, 0, 1) > 0);
        Assert.True(highDivider.GetAcceleration(100, 40, 0, 1) < 0);
    }

    [Fact]
    public void TurnIsAMovingAverageThatWeakensWithSpeed()
    {
        var turn = new TurnCalculation();
        Assert.Equal(0.25 * 2.8782, turn.CalculateTurn(0.25, 0, 1, 1), 6);
        // The average of 0.25 and -0.75 turns the other way.
        Assert.Equal(-0.25 * 2.8782, turn.CalculateTurn(-0.75, 0, 1, 1), 6);
        // A fresh instance has no earlier samples, so speed 1 alone shrinks the factor from 2.8782
        // to 0.4351.
        Assert.Equal(0.25 * 0.4351, new TurnCalculation().CalculateTurn(0.25, 1, 1, 1), 6);
        // With the fourth argument at 2, an input of 0.25 becomes 0.0625, its square.
        Assert.Equal(0.0625 * 2.8782, new TurnCalculation().CalculateTurn(0.25, 0, 1, 2), 6);
    }

    [Fact]
    public void HandbrakeOnlyInTheCentreOfAMovingCar()
    {
        var handbrake = new HandbrakeCalculation(new AccelerationCalculation.Rect(0, 0, 1280, 720));
        Assert.Equal(1, handbrake.CalculateHandbrake(640, 360, 10));
        // Same centre point, but a speed of 0 gives no handbrake.
        Assert.Equal(0, handbrake.CalculateHandbrake(640, 360, 0));
        Assert.Equal(0, handbrake.CalculateHandbrake(100, 360, 10));
    }

    [Fact]
    public void CarSpeedFollowsThrottleAndBrakesInTheChosenUnit()
    {
        CarController car = null;
        TestScene.Load(() => car = new GameObject("Car", typeof(CarController)).GetComponent<CarController>());

        for (var i = 0; i < 10; i++)
        {
            car.Move(0, 1, 1, 0);
        }

        Assert.Equal(0f, car.BrakeInput);
        // Ten full-throttle moves reach 1.6, and the default reading multiplies by 3.6.
        Assert.Equal(1.6f * 3.6f, car.CurrentSpeed, 3);
        car.UpdateSpeedType(SpeedType.MPH);
        Assert.Equal(1.6f * 2.23693629f, car.CurrentSpeed, 3);
        Assert.Equal(50f * 2.23693629f, car.MaxSpeed, 3);

        car.Move(2, -1, -1, 0);
        Assert.Equal(25f, car.CurrentSteerAngle);
        Assert.Equal(1f, car.BrakeInput);
        // One braking move drops 1.6 to 1.28, and the handbrake then drops it to 0.8.
        Assert.Equal(1.28f * 2.23693629f, car.CurrentSpeed, 3);
        car.Move(0, 0, 0, 1);
        Assert.Equal(0.8f * 2.23693629f, car.CurrentSpeed, 3);
        for (var i = 0; i < 10; i++)
        {
            car.Move(0, -1, -1, 0);
        }

        // Further braking stops at 0 rather than reversing.
        Assert.Equal(0f, car.CurrentSpeed);
    }
}
