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
        IInterractable anim = trigger.GetComponent<IInterractable>();
        if (anim != null)
            if (OnObjectEnter != null)
                OnObjectEnter(anim);
    }

    protected virtual void OnTriggerExit(Collider trigger)
    {
        IInterractable anim = trigger.GetComponent<IInterractable>();
        if (anim != null)
            if (OnObjectExit != null)
                OnObjectExit(anim);
    }

}
