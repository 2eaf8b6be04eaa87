/*
 * Watches a trigger volume and passes colliders that carry an IInterractable component to
 * subscribed handlers when they enter or leave. Each Init call adds another pair of handlers and
 * does not replace earlier ones.
 */
using UnityEngine;
using System;

public class InterractableSercher : MonoBehaviour
{

    public event Action<IInterractable> OnObjectEnter;
    public event Action<IInterractable> OnObjectExit;

    public void Init(Action<IInterractable> OnEnter, Action<IInterractable> OnExit)
    {
        OnObjectEnter += OnEnter;
        OnObjectExit += OnExit;
    }

    protected virtual void OnTriggerEnter(Collider trigger)
    {
        // Colliders without the interface are ignored, and nothing fires when no handler is
        // subscribed.
        IInterractable interractable = trigger.GetComponent<IInterractable>();
        if (interractable != null)
            if (OnObjectEnter != null)
                OnObjectEnter(interractable);
    }

    protected virtual void OnTriggerExit(Collider trigger)
    {
        IInterractable interractable = trigger.GetComponent<IInterractable>();
        if (interractable != null)
            if (OnObjectExit != null)
                OnObjectExit(interractable);
    }

}
