/*
 * Lets searchers report nearby objects by kind, Food or Enemy, with GetMB giving the component
 * behind each one.
 */
using UnityEngine;

public enum InterractableType
{
    Food,
    Enemy
}

public interface IInterractable
{
    InterractableType interractale_type { get; }
    MonoBehaviour GetMB();
}
