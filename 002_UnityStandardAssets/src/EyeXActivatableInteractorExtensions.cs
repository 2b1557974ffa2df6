/// <summary>
/// Extension methods for <see cref="EyeXInteractor"/> specialized to activation related needs.
/// 
/// <see cref="EyeXInteractor">http://developer.tobii.com/external/static/_extern/unity-sdk-api/docs/1.4.2/class_eye_x_interactor.html</see>
/// 
/// Derived classes for Interactor:
///     <a href="http://developer.tobii.com/external/static/_extern/unity-sdk-api/docs/1.4.2/class_eye_x_game_object_interactor.html">EyeXGameObjectInactor</a>
/// 
/// API description:
///     <a href="http://developer.tobii.com/content/tobii-eyex-for-developers/#AdvancedGuides/Behavior_Model_And_Interaction_Input_Reactions.html%3FTocPath%3DHow%2520Tos%7CAdvanced%2520Guides%7C_____8">Visual StateMachine reference</a>
/// </summary>
public static class EyeXActivatableInteractorExtensions
{

    /// <summary>
    /// Determines whether an interactor has been activated.
    /// </summary>
    /// <param name="interactor">The interactor.</param>
    /// <returns>true if the interactor has been activated</returns>
    public static bool IsActivated(this EyeXInteractor interactor)
    {
        // An interactor without an EyeXActivatable behavior counts as not activated instead of
        // throwing.
        var activatable = GetActivatableBehavior(interactor);
        if (activatable == null) return false;
        // Activation state is kept in the hub and looked up by interactor Id.
        return activatable.ActivationHub.GetIsActivated(interactor.Id);
    }

    /// <summary>
    /// Gets the <see cref="ActivationFocusState"/> of an interactor.
    /// </summary>
    /// <param name="interactor">The interactor.</param>
    /// <returns>The <see cref="ActivationFocusState"/> of the interactor.</returns>
    public static ActivationFocusState GetActivationFocusState(this EyeXInteractor interactor)
    {
        var activatable = GetActivatableBehavior(interactor);
        // Without an EyeXActivatable behavior the focus state is None.
        if (activatable == null) return ActivationFocusState.None;
        return activatable.ActivationHub.GetActivationFocusState(interactor.Id);
    }

    /// <summary>
    /// Gets the <see cref="EyeXActivatable"/> EyeX behavior of an <see cref="EyeXInteractor"/>, if there is one.
    /// </summary>
    /// <param name="interactor">The interactor.</param>
    /// <returns>
    /// The instance of the <see cref="EyeXActivatable"/> behavior that is attached to the interactor or null
    /// if the interactor has no such behavior.
    /// </returns>
    public static EyeXActivatable GetActivatableBehavior(EyeXInteractor interactor)
    {
        // The first EyeXActivatable found is returned even if there are several; an empty behavior
        // list gives null.
        foreach (var behavior in interactor.EyeXBehaviors)
        {
            var activatable = behavior as EyeXActivatable;
            if (activatable != null)
            {
                return activatable;
            }
        }

        return null;
    }
}
