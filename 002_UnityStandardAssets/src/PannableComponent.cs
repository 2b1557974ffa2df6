using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


/// <summary>
/// This component need to be added to the game object, which you want to make pannable with eye gaze
/// </summary>
[AddComponentMenu("Tobii EyeX/Pannable")]
public class PannableComponent : EyeXGameObjectInteractorBase
{
    /// <summary>
    ///     Gets or sets the pan direction.
    /// </summary>
    /// <value>
    ///     The pan direction.
    /// </value>
    public EyeXPanDirection availableDirections = EyeXPanDirection.All;

    /// <summary>
    ///     Gets or sets the pan profile.
    /// </summary>
    /// <value>
    ///     The pan profile.
    /// </value>
    public EyeXPanningProfile profile = EyeXPanningProfile.Radial;

    /// <summary>
    ///     Gets the velocity.
    /// </summary>
    /// <value>
    ///     The velocity.
    /// </value>
    public Vector2 Velocity { get; private set; }

    /// <summary>
    ///     Update is called once per frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // Read once per frame after the base update; between updates Velocity keeps its last
        // value.
        Velocity = GameObjectInteractor.GetPanVelocity();
    }

    /// <summary>
    ///     Gets the EyeX behaviors for game object interactor.
    /// </summary>
    protected override IList<IEyeXBehavior> GetEyeXBehaviorsForGameObjectInteractor()
    {
        // Directions and profile are read when the behavior is built, so later changes to the
        // fields apply only when behaviors are requested again.
        return new List<IEyeXBehavior>
        {
            new EyeXPannable(Host.PannableHub, availableDirections, profile)
        };
    }

    /// <summary>
    /// Pannable regions may overlap other interactors.
    /// </summary>
    protected override bool AllowOverlap() {
        return true;
    }
}
