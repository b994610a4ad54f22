using UnityEngine;

public class DestinationPointCollider : MonoBehaviour 
{
  public int OrderNumber;

  void OnTriggerEnter(Collider col)
  {
    if (col.gameObject != GameController.instance.gameObject)
      return;

    if (GameTutorialController.instance == null)
      return;

    GameTutorialController.instance.DestinationPointDone();
    enabled = false;
  }
}
