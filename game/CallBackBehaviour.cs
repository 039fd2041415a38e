/*
 * Lets other code hook into Unity lifecycle events by assigning delegates to public fields; each
 * event method invokes its delegate only when one is set.
 */
using UnityEngine;
using System;

public class CallBackBehaviour : MonoBehaviour
{
  public Action callOnStart;
  public Action callOnUpdate;
  public Action callOnEnable;
  public Action callOnDisable;
  public Action callOnDestroy;


  void Start()
  {
    if (callOnStart != null)
    {
      callOnStart();
    }
  }

  void Update()
  {
    if (callOnUpdate != null)
    {
      callOnUpdate();
    }
  }

  /// <summary>
  /// Unity calls OnEnable during AddComponent, so a delegate assigned after adding the component
  /// misses the first enable.
  /// </summary>
  void OnEnable()
  {
    if (callOnEnable != null)
    {
      callOnEnable();
    }
  }

  void OnDisable ()
  {
    if (callOnDisable != null)
    {
      callOnDisable();
    }
  }

  void OnDestroy()
  {
    if (callOnDestroy != null)
    {
      callOnDestroy();
    }
  }
}
