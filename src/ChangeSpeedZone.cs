/*
 * Slows locally owned units inside a trigger volume and restores their speed once they stop being
 * reported inside. OnTriggerEnter records a Target and sets either the character motor's or the
 * mob motor's multiplier to deceleration. OnTriggerStay refreshes that Target's timestamp. Update
 * resets the multiplier to 1 and drops any Target not refreshed for over 0.2 seconds. Leaving the
 * volume therefore takes effect through that timeout, not through an exit callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeSpeedZone : MonoBehaviour
{
    public float deceleration = 0.4f;
    /// <summary>
    /// Units currently slowed by this zone, added on entry; only units with a CharacterMotor or
    /// BaseMOBMotor are added.
    /// </summary>
    List<Target> _targetList = new List<Target>();

	void Update()
	{
        // Walks backward so RemoveAt does not shift entries not yet visited. For example, with the
        // last stay at t=10.0, at t=10.25 the gap of 0.25 exceeds 0.2, so speed is restored.
        for (int i = _targetList.Count - 1; i >= 0; i--)
        {
            if (Time.time - _targetList[i].time > 0.2f)
            {
                if (_targetList[i]._characterMotor != null)
                {
                    _targetList[i]._characterMotor.movementSpeedMultiplier = 1.0f;
                }
                else if (_targetList[i]._baseMOBMotor != null)
                {
                    _targetList[i]._baseMOBMotor.MobSpeedMultiplier = 1.0f;
                }

                _targetList.RemoveAt(i);
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        PhotonView photonView = other.gameObject.GetPhotonView();

        // Only the owning client changes a unit's speed; remote copies are ignored.
        if (photonView != null && photonView.isMine)
        {
            Target target = new Target(other.gameObject.GetInstanceID(), Time.time);
            // A CharacterMotor takes priority; the mob motor is looked up only when none is found.
            target._characterMotor = other.GetComponent<CharacterMotor>();
            if (target._characterMotor != null)
            {
                target._characterMotor.movementSpeedMultiplier = deceleration;

                _targetList.Add(target);
            }
            else
            {
                target._baseMOBMotor = other.GetComponent<BaseMOBMotor>();
                if (target._baseMOBMotor != null)
                {
                    target._baseMOBMotor.MobSpeedMultiplier = deceleration;

                    _targetList.Add(target);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        PhotonView photonView = other.gameObject.GetPhotonView();

        if (photonView != null && photonView.isMine)
        {
            if (other.GetComponent<CharacterMotor>() != null || other.GetComponent<BaseMOBMotor>() != null)
            {
                Target target = _targetList.Find(o => { return o.instanceId == other.gameObject.GetInstanceID(); });
                // Update drops an entry whose stay came late, though the unit is still inside: it enters again.
                if (target == null)
                {
                    OnTriggerEnter(other);
                }
                else
                {
                    target.time = Time.time;
                }
            }
        }
    }

    private class Target
    {
        public float time;
        public CharacterMotor _characterMotor;
        public BaseMOBMotor _baseMOBMotor;
        public int instanceId;

        public Target(int instanceId, float time)
        {
            this.instanceId = instanceId;
            this.time = time;
        }
    }
}
