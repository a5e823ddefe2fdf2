/*
 * Pool singleton; the first instance to wake keeps `Instance`.
 */
using UnityEngine;

public class CubePool : ObjectPool
{
  public static CubePool Instance;

  public void Awake()
  {
    if (Instance == null)
    {
      Instance = this;
    }
  }
}
