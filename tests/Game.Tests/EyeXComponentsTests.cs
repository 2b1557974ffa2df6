/*
 * Tests the EyeX Unity components against the fake eye tracker that TestScene exposes.
 * TestScene.Gaze sets the gaze point, TestScene.EyeX sets presence, the activation key and the
 * display gaze point, and EyeXHost.EyeXAvailability sets the engine state. Frames and real sleeps
 * let the components pick up those values. Several tests put the static state back to normal at
 * the end, so later tests start from a running engine with no key held and no leftover
 * interactors.
 */
using System;
using System.Threading;
using Tobii.EyeX.Framework;
using UnityEngine;
using Xunit;

public class EyeXComponentsTests
{
    [Fact]
    public void GazeAwareComponentHasGazeOnlyAfterItsDelay()
    {
        GazeAwareComponent gazeAware = null;
        TestScene.Load(() =>
        {
            var target = new GameObject("Target", typeof(RectTransform));
            // With the 720-pixel-high window, a centre 620 from the bottom is 100 from the top,
            // which is where the comment below starts from.
            target.transform.position = new Vector3(200, 620);
            ((RectTransform)target.transform).sizeDelta = new Vector2(100, 100);
            gazeAware = target.AddComponent<GazeAwareComponent>();
            gazeAware.delayInMilliseconds = 200;
        });

        // GUI y runs down: the target spans 50..150 from the top.
        TestScene.Gaze(new Vector2(200, 100));
        TestScene.Frames(1);
        Assert.False(gazeAware.HasGaze);
        // 250 ms of real time passes the 200 ms delay, so the next frame should report gaze.
        Thread.Sleep(250);
        TestScene.Frames(1);
        Assert.True(gazeAware.HasGaze);
        // y 300 is outside 50..150, so gaze is lost at once, with no delay.
        TestScene.Gaze(new Vector2(200, 300));
        TestScene.Frames(1);
        Assert.False(gazeAware.HasGaze);
    }

    [Fact]
    public void PannableComponentPansTowardsTheGazeInItsDirections()
    {
        PannableComponent all = null, sideways = null;
        TestScene.Load(() =>
        {
            all = new GameObject("Map").AddComponent<PannableComponent>();
            sideways = new GameObject("Strip").AddComponent<PannableComponent>();
            // The strip may only pan left and right, so its vertical velocity must stay zero.
            sideways.availableDirections = EyeXPanDirection.Left | EyeXPanDirection.Right;
        });

        TestScene.Gaze(new Vector2(960, 180));
        TestScene.Frames(1);
        Assert.Equal(new Vector2(0.5f, 0.5f), all.Velocity);
        Assert.Equal(new Vector2(0.5f, 0f), sideways.Velocity);
        // With no gaze point, panning stops.
        TestScene.Gaze(null);
        TestScene.Frames(1);
        Assert.Equal(new Vector2(), all.Velocity);
    }

    [Fact]
    public void PresenceAndAvailabilityFollowTheEyeTracker()
    {
        UserPresenceComponent presence = null;
        TestScene.Load(() => presence = new GameObject("Presence").AddComponent<UserPresenceComponent>());
        TestScene.EyeX.UserPresence = EyeXUserPresence.Present;
        TestScene.Gaze(new Vector2(1, 1));
        TestScene.Frames(1);
        Assert.True(presence.IsValid && presence.IsUserPresent);
        Assert.Equal(EyeXGazeTracking.GazeTracked, presence.GazeTracking);
        // An unknown presence makes the data invalid as well as not present.
        TestScene.EyeX.UserPresence = EyeXUserPresence.Unknown;
        TestScene.Frames(1);
        Assert.False(presence.IsValid || presence.IsUserPresent);

        EyeXEngineAvailabilityComponent missing = null, running = null;
        // Availability is read when each component is created, so setting Running afterwards
        // leaves missing unavailable. It also puts the engine back to Running for later tests.
        EyeXHost.EyeXAvailability = EyeXEngineAvailability.NotAvailable;
        TestScene.Load(() => missing = new GameObject("Missing").AddComponent<EyeXEngineAvailabilityComponent>());
        EyeXHost.EyeXAvailability = EyeXEngineAvailability.NotRunning;
        TestScene.Load(() => running = new GameObject("Running").AddComponent<EyeXEngineAvailabilityComponent>());
        EyeXHost.EyeXAvailability = EyeXEngineAvailability.Running;
        Assert.False(missing.IsEyeXAvailable);
        Assert.True(running.IsEyeXAvailable);
    }

    [Fact]
    public void ActivationNeedsTheKeyWhileTheInteractorHasGaze()
    {
        TestScene.Load(() => { });
        // The door covers 0..100 on both axes, and the wall shares that rect but has no
        // activatable behaviour.
        var activatable = new EyeXInteractor("Door", "_RootId") { Location = new ProjectedRect { isValid = true, rect = new Rect(0, 0, 100, 100) } };
        activatable.EyeXBehaviors.Add(new EyeXActivatable(TestScene.EyeX.ActivationHub));
        var plain = new EyeXInteractor("Wall", "_RootId") { Location = activatable.Location };
        TestScene.EyeX.RegisterInteractor(activatable);
        TestScene.EyeX.RegisterInteractor(plain);
        try
        {
            TestScene.Gaze(new Vector2(50, 50));
            // Gaze alone gives only tentative focus. The key must be down before the door counts
            // as activated.
            Assert.Equal(ActivationFocusState.HasTentativeActivationFocus, activatable.GetActivationFocusState());
            Assert.False(activatable.IsActivated());
            TestScene.EyeX.IsActivationKeyDown = true;
            Assert.Equal(ActivationFocusState.HasActivationFocus, activatable.GetActivationFocusState());
            Assert.True(activatable.IsActivated());
            Assert.False(plain.IsActivated());
            Assert.Equal(ActivationFocusState.None, plain.GetActivationFocusState());
            // At x 150 the gaze leaves the rect, so the door is no longer activated even though
            // the key is still down.
            TestScene.Gaze(new Vector2(150, 50));
            Assert.False(activatable.IsActivated());
        }
        finally
        {
            // Releasing the key and removing both interactors stops them from affecting later
            // tests that share the fake engine.
            TestScene.EyeX.IsActivationKeyDown = false;
            TestScene.EyeX.UnregisterInteractor("Door");
            TestScene.EyeX.UnregisterInteractor("Wall");
        }
    }

    [Fact]
    public void GazeIsMappedThroughTheGameWindowAndTheWindowCanBeShown()
    {
        TestScene.Load(() => { });
        // The display point is offset by the window's origin, so in window space it is (640, 160).
        // With a 720-pixel-high window the flipped screen y is 720 - 160 = 560.
        TestScene.EyeX.DisplayGazePoint = new Vector2(Program.WindowLeft + 640, Program.WindowTop + 160);
        var gazePoint = TestScene.EyeX.GetGazePointDataProvider(GazePointDataMode.LightlyFiltered);
        // The provider reports no valid point until Start is called.
        Assert.False(gazePoint.Last.IsValid);
        gazePoint.Start();
        Assert.Equal(new Vector2(640, 160), gazePoint.Last.GUI);
        Assert.Equal(new Vector2(640, 560), gazePoint.Last.Screen);
        Assert.True(gazePoint.Last.IsWithinScreenBounds);
        // (10, 10) on the display lies outside the game window.
        TestScene.EyeX.DisplayGazePoint = new Vector2(10, 10);
        Assert.False(gazePoint.Last.IsWithinScreenBounds);

        var window = IntPtr.Zero;
        // Returning false stops the enumeration after the first window, so window holds that one
        // handle.
        Win32Helpers.EnumWindows((handle, parameter) => { window = handle; return false; }, IntPtr.Zero);
        WindowHelpers.ShowCurrentWindow();
        Assert.Equal(10, Win32Helpers.GetShowCommand(window));
    }
}
