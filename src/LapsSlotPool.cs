using UnityEngine;

/// <summary>
/// The pool of the Laps board's slots.
/// </summary>
public class LapsSlotPool : ObjectPool
{
}
