/*
 * Forwards this object's trigger enter, stay and exit events, with the other collider, to otherGuy
 * through SendMessage.
 */
using UnityEngine;

public class CollisionDelegator : MonoBehaviour 
{
  public GameObject otherGuy;

  void OnTriggerEnter(Collider other) 
  {
    otherGuy.SendMessage("OnTriggerEnter", other);
  }

  void OnTriggerStay(Collider other) 
  {
    otherGuy.SendMessage("OnTriggerStay", other);
  }

  void OnTriggerExit(Collider other) 
  {
    otherGuy.SendMessage("OnTriggerExit", other);
  }
}
