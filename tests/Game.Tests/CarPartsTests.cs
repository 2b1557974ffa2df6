/*
 * Builds small Unity scenes around the standard car, water and prop scripts, steps frames and
 * checks what each part does in response. Each test creates its objects inside TestScene.Load and
 * drives them with TestScene.Frames. The checks cover transforms, renderer state, shader keywords
 * and material vectors. The components are linked by their public fields, for example brake light
 * to car and suspension to wheel.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Water;
using Xunit;

public class CarPartsTests
{
    [Fact]
    public void PartsFollowTheCar()
    {
        CarController car = null;
        GameObject brakeLight = null, mudguard = null, suspension = null, wheel = null;
        TestScene.Load(() =>
        {
            car = new GameObject("Car", typeof(CarController)).GetComponent<CarController>();
            brakeLight = new GameObject("BrakeLight", typeof(Renderer));
            brakeLight.AddComponent<BrakeLight>().car = car;
            mudguard = new GameObject("Mudguard");
            mudguard.transform.localRotation = Quaternion.Euler(10, 0, 0);
            mudguard.AddComponent<Mudguard>().carController = car;
            wheel = new GameObject("Wheel");
            wheel.transform.localPosition = new Vector3(1, 0, 0);
            suspension = new GameObject("Suspension");
            suspension.transform.localPosition = new Vector3(1, 2, 0);
            suspension.AddComponent<Suspension>().wheel = wheel;
        });
        TestScene.Frames(1);

        // Steering -0.5 and footbrake -1 should light the brake light. The expected mudguard yaw
        // is -0.5 times the 25-degree steer angle, which is -12.5, applied after its starting
        // 10-degree tilt.
        car.Move(-0.5f, -1, -1, 0);
        // The wheel drops 0.25, so the suspension is expected to drop the same amount, from y 2 to
        // 1.75, keeping its x.
        wheel.transform.localPosition = new Vector3(1, -0.25f, 0);
        TestScene.Frames(1);
        Assert.True(brakeLight.GetComponent<Renderer>().enabled);
        Assert.Equal(Quaternion.Euler(10, 0, 0) * Quaternion.Euler(0, -12.5f, 0), mudguard.transform.localRotation);
        Assert.Equal(new Vector3(1, 1.75f, 0), suspension.transform.localPosition);

        // With positive throttle and footbrake values the brake light is expected to go out.
        car.Move(0, 1, 1, 0);
        TestScene.Frames(1);
        Assert.False(brakeLight.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void SkidTrailIsDestroyedOnceItsParentIsLeftAlone()
    {
        GameObject wheel = null, trail = null;
        TestScene.Load(() =>
        {
            var car = new GameObject("Car");
            wheel = new GameObject("Wheel");
            wheel.transform.SetParent(car.transform);
            trail = new GameObject("SkidTrail");
            trail.transform.SetParent(wheel.transform);
            trail.AddComponent<SkidTrail>();
        });

        // After three frames under a parented wheel, the trail must still exist. A destroyed Unity
        // object converts to false, which is what the later check relies on.
        TestScene.Frames(3);
        Assert.True(trail);
        // Once the wheel is detached the trail's parent has no parent, and two frames later the
        // trail is expected to be gone.
        wheel.transform.SetParent(null);
        TestScene.Frames(2);
        Assert.False(trail);
    }

    [Fact]
    public void WaterSetsTheDisplacementKeywordsAndTheLightDirection()
    {
        Displace displace = null;
        GameObject light = null;
        var material = new Material();
        TestScene.Load(() =>
        {
            var water = new GameObject("Water");
            displace = water.AddComponent<Displace>();
            water.GetComponent<WaterBase>().sharedMaterial = material;
            light = new GameObject("Sun");
            water.AddComponent<SpecularLighting>().specularLight = light.transform;
        });
        // The keywords are checked straight after Load with no frame stepped, so Displace must set
        // them as soon as it is added.
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));

        // Turned 90 degrees about y, the light's forward is +x, so the world light direction
        // should be (1, ?, 0).
        light.transform.localRotation = Quaternion.Euler(0, 90, 0);
        TestScene.Frames(1);
        var direction = material.GetVector("_WorldLightDir");
        Assert.Equal(1f, direction.x, 5);
        Assert.Equal(0f, direction.z, 5);

        displace.enabled = false;
        // Disabling the component swaps the keywords without a frame.
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
    }

    [Fact]
    public void CubesAndPresentsRotateOverTime()
    {
        GameObject cube = null, present = null;
        TestScene.Load(() =>
        {
            cube = new GameObject("Cube");
            cube.AddComponent<Rotation>();
            present = new GameObject("Present");
            present.AddComponent<RotationPresent>();
        });

        // One second: the present turns 30 degrees about y; the cube also turns about x and z.
        TestScene.Frames(50);
        // A 30-degree turn about y moves forward from (0, 0, 1) to (sin 30, 0, cos 30), which is
        // (0.5, 0, 0.866).
        Assert.Equal(0.5f, present.transform.forward.x, 3);
        Assert.Equal(0.866f, present.transform.forward.z, 3);
        Assert.Equal(0f, present.transform.forward.y, 3);
        // Quaternion x and z of at least 0.05 show real turning about those axes, not rounding
        // noise.
        Assert.InRange(cube.transform.localRotation.x, 0.05f, 1f);
        Assert.InRange(cube.transform.localRotation.z, 0.05f, 1f);
    }
}
