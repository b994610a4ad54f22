/*
 * Tells the tutorial controller a destination was reached when the local player's unit enters this
 * trigger, then disables the component.
 */
using UnityEngine;

public class DestinationPointCollider : MonoBehaviour 
{
  public int OrderNumber;

  void OnTriggerEnter(Collider col)
  {
    if (col.gameObject != GameController.ourGameUnitPlayer.gameObject)
      return;

    if (GameTutorialController.Instance == null)
      return;

    GameTutorialController.Instance.DestinationPointDone();
    enabled = false;
  }
}
