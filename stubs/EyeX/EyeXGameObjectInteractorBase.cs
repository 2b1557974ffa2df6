// Stand-in for the eye-tracker SDK's game object interactor: registers an interactor for its
// game object while enabled, placed over its RectTransform or else the whole viewport.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EyeXGameObjectInteractorBase : MonoBehaviour
{
    protected EyeXHost Host { get; private set; }

    protected EyeXInteractor GameObjectInteractor { get; private set; }

    protected virtual void OnEnable()
    {
        Host = EyeXHost.GetInstance();
        GameObjectInteractor = new EyeXInteractor(name + ":" + Guid.NewGuid(), "_RootId") { AllowOverlap = AllowOverlap() };
        foreach (var behavior in GetEyeXBehaviorsForGameObjectInteractor())
        {
            GameObjectInteractor.EyeXBehaviors.Add(behavior);
        }

        UpdateLocation();
        Host.RegisterInteractor(GameObjectInteractor);
    }

    protected virtual void OnDisable()
    {
        Host.UnregisterInteractor(GameObjectInteractor.Id);
    }

    protected virtual void Update()
    {
        UpdateLocation();
    }

    /// <summary>Keeps the interactor over the object.</summary>
    private void UpdateLocation()
    {
        var rect = new Rect(0, 0, Screen.width, Screen.height);
        var rectTransform = GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            rect = new Rect(corners[0].x, Screen.height - corners[2].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        GameObjectInteractor.Location = new ProjectedRect { isValid = true, rect = rect };
    }

    protected abstract IList<IEyeXBehavior> GetEyeXBehaviorsForGameObjectInteractor();

    protected virtual bool AllowOverlap()
    {
        return false;
    }
}
