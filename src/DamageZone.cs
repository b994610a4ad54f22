/*
 * Damages locally owned DamageReciver objects once on entry and then once per damagePeriod while
 * they remain inside. Entry creates a Target with a zeroed accumulator and deals the first hit.
 * Each stay stamps the time, adds the frame's delta time and deals damage when the sum exceeds
 * damagePeriod. Update forgets Targets not stamped for over 0.15 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageZone : MonoBehaviour
{
	public float damagePeriod;
	public int damageValue;
	List<Target> _damageList = new List<Target>();
	
	void Start ()
	{
	}
	
	void Update ()
	{
        for (int i = _damageList.Count - 1; i >= 0; i--)
        {
            // For example, with the last stay at t=5.0, Update at t=5.2 sees 0.2 > 0.15 and drops
            // the entry; reverse order keeps RemoveAt from skipping items.
            if (Time.time - _damageList[i].directDamageTime > 0.15f)
            {
                _damageList.RemoveAt(i);
            }
        }
	}
	
	void OnTriggerEnter(Collider other)
	{		
		DamageReciver damageReciver = other.GetComponent<DamageReciver>();

		if(damageReciver != null)
		{
		    if (!damageReciver.photonView.isMine)
		    {
		        return;
		    }

		    _damageList.Add(new Target(0.0f, damageReciver, Time.time));
		
		    damageReciver.ApplyDamage(damageValue, 0);
		}
	}
	
	void OnTriggerStay(Collider other)
	{		
		DamageReciver damageReciver = other.GetComponent<DamageReciver>();
	
		if(damageReciver != null)
		{
		    if (!damageReciver.photonView.isMine)
		    {
		        return;
		    }

            Target target = _damageList.Find(o => { return o._reciver == damageReciver; });
            target.directDamageTime = Time.time;
            target._timeAccum += Time.deltaTime;
            // With damagePeriod 1 and 0.02-second steps, the sum first passes 1 after roughly 51
            // stays; it then restarts from zero, so leftover time is discarded.
            if (target._timeAccum > damagePeriod)
            {
                target._timeAccum = 0;
                target._reciver.ApplyDamage(damageValue, 0);
            }
		}
	}

    private class Target
    {
        public float _timeAccum;
        public DamageReciver _reciver;
        public float directDamageTime;

        public Target(float timeAccum, DamageReciver reciver, float directTime)
        {
            this._timeAccum = timeAccum;
            this._reciver = reciver;
            this.directDamageTime = directTime;
        }
    }
}
