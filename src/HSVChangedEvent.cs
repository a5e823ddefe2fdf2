/*
 * Declares a UnityEvent type whose listeners receive three float arguments, for HSV changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions.ColorPicker;

public class HSVChangedEvent : UnityEvent<float, float, float>
{

}
