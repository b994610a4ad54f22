/*
 * When the local player enters the trigger, moves it to a randomly chosen exit point, flags the
 * move on its SyncPlayer and plays a respawn effect at both ends.
 */
using UnityEngine;

public class TeleportPlatform : MonoBehaviour {
    public Transform[] exitPoints;

    void OnTriggerEnter(Collider collider) {
        if (GameController.ourGameUnitPlayer != null && collider.collider.gameObject == GameController.ourGameUnitPlayer.gameObject && exitPoints.Length > 0) {
            // Integer Random.Range excludes the maximum, so with three exits the index is 0, 1 or
            // 2.
            int id = Random.Range(0, exitPoints.Length);
            GameController.ourGameUnitPlayer.gameObject.transform.position = exitPoints[id].transform.position;
			GameController.ourGameUnitPlayer.gameObject.GetComponent<SyncPlayer>().isTeleport = true;
            ManagerFX.instance.PlayEffect(EffectTypes.Respawn, gameObject.transform.position, Vector3.zero, 0f, -1);
            ManagerFX.instance.PlayEffect(EffectTypes.Respawn, exitPoints[id].transform.position, Vector3.zero, 0f, -1);
        }
    }
}
