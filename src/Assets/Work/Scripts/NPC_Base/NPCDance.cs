/*
 * Carries only a Key string set on the component, with no behaviour of its own.
 */
using UnityEngine;

public class NPCDance : MonoBehaviour
{
    public string Key;
}
