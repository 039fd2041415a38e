/*
 * Logs this object's name on trigger enter, stay and exit, with a public flag to silence each
 * event's log.
 */
using UnityEngine;

public class BehaviourTracer : MonoBehaviour 
{
  public bool onTriggerEnter = true;
  public bool onTriggerStay = true;
  public bool onTriggerExit = true;



	void OnTriggerEnter(Collider other) 
  {
    if (onTriggerEnter)
      Debug.Log("OnTriggerEnter:" + gameObject.name);
	}

  void OnTriggerStay(Collider other) 
  {
    if (onTriggerStay)
      Debug.Log("OnTriggerStay:" + gameObject.name);
  }

  void OnTriggerExit(Collider other) 
  {
    if (onTriggerExit)
      Debug.Log("OnTriggerExit:" + gameObject.name);
  }
}
