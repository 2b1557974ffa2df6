using System.Collections.Generic;

/// <summary>
/// This component need to be added to the game object, which you want to make interactable with eye gaze
/// </summary>
[UnityEngine.AddComponentMenu("Tobii EyeX/Gaze Aware")]
public class GazeAwareComponent : EyeXGameObjectInteractorBase
{
    /// <summary>
    ///     The delay time of the gaze aware behavior, in milliseconds.
    /// </summary>
    public int delayInMilliseconds;

    /// <summary>
    ///     Gets a value indicating whether this instance has gaze.
    /// </summary>
    /// <value>
    ///     <c>true</c> if this instance has gaze; otherwise <c>false</c>.
    /// </value>
    public bool HasGaze { get; private set; }

    /// <summary>
    ///     Update is called once per frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // Refreshed once per frame, so between updates HasGaze keeps its last value.
        HasGaze = GameObjectInteractor.HasGaze();
    }

    /// <summary>
    /// Gets the EyeX behaviors for game object interactor.
    /// </summary>
    protected override IList<IEyeXBehavior> GetEyeXBehaviorsForGameObjectInteractor()
    {
        // delayInMilliseconds is read when the behaviors are built, so later changes to the field
        // apply only when they are requested again.
        return new List<IEyeXBehavior>
        {
            new EyeXGazeAware {DelayTime = delayInMilliseconds}
        };
    }
}
