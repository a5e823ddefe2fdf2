/*
 * Serializable UnityEvent subclass that passes a Color to its listeners. Unity serializes this
 * concrete subclass where it cannot serialize the generic UnityEvent<Color>.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ColorChangedEvent : UnityEvent<Color> { }
