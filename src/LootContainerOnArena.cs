/*
 * Defines a loot payload and the networked pickup that carries it. LootContainer flattens its
 * fields and pet records into an object array and rebuilds itself from one; online, this array
 * arrives as Photon instantiation data. The pickup waits a few frames, shows child models by loot
 * type, tosses itself up and settles after landing. When the local living player touches it,
 * GetLoot runs on every client, but only the client owning that player grants the loot and
 * destroys the pickup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PetLootRecord
{
	public string petId;
	public int count;
	public int grade;
	
	public PetLootRecord(string petId, int count, int grade)
	{
		this.petId = petId;
		this.count = count;
		this.grade = grade;
	}
}

[System.Serializable]
public class LootContainer
{
	public enum LootType
	{
		Coins,
		Crystals,
		Backpack,
		XP
	}
	public LootType lootType;
	public int exp;
	public int coins;
	public int crystals;
	public List<PetLootRecord> petIdItemCollectList;
	
	public LootContainer()
	{
		petIdItemCollectList = new List<PetLootRecord>();
	}
	
	
	public void Clear()
	{
		exp = 0;
		coins = 0;
		crystals = 0;
		petIdItemCollectList.Clear();
	}
	
	public object[] GetData()
	{
		// Four header slots, then three per pet record; two pets give 4 + 2*3 = 10 entries, the
		// second pet at indices 7, 8 and 9.
		object[] data = new object[4 + petIdItemCollectList.Count * 3];
		data[0] = (int)lootType;
		data[1] = coins;
		data[2] = crystals;
		data[3] = exp;
		for (int i = 0; i < petIdItemCollectList.Count; i++)
		{
			data[i * 3 + 4] = petIdItemCollectList[i].petId;
			data[i * 3 + 1 + 4] = petIdItemCollectList[i].count;
			data[i * 3 + 2 + 4] = petIdItemCollectList[i].grade;
		}
		return data;
	}
	
	public void SetData(object[] objects)
	{
		lootType = (LootType)(int)objects[0];
		coins = (int)objects[1]; 
		crystals = (int)objects[2]; 
		exp = (int)objects[3];
		// Reads (Length - 4) / 3 records and appends them to the list; a 10-entry array yields two
		// records.
		for (int i = 0; i < (objects.Length - 4) / 3; i++)
		{
			petIdItemCollectList.Add(new PetLootRecord((string)objects[i * 3 + 4],
									 (int)objects[i * 3 + 1 + 4],
									 (int)objects[i * 3 + 2 + 4]));
		}
	}
}

public class LootContainerOnArena : Photon.MonoBehaviour
{
	
	public bool isActive = false;
	float stayTime;
	public LootContainer container;
	
	void Start()
    {
		if( !PhotonNetwork.offlineMode)
		{
			container = new LootContainer();
			container.SetData(photonView.instantiationData);
		}
		StartCoroutine(ActivateWithDelay());
        rigidbody.velocity = Vector3.zero;
	}
	
    IEnumerator ActivateWithDelay()
    {
		for(int i=0;i<10;i++)
			yield return null; //дождаться установки всех полей
        rigidbody.velocity = Vector3.zero;
		isActive = true;
        if (container.lootType == LootContainer.LootType.Backpack)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
		// Children 1 to 3 show only for nonzero coins, crystals and experience respectively; child
		// 0 is the backpack model.
		if (container.lootType == LootContainer.LootType.Coins || container.lootType == LootContainer.LootType.Crystals || container.lootType == LootContainer.LootType.XP)
		{
			transform.GetChild(1).gameObject.SetActive(container.coins > 0);
			transform.GetChild(2).gameObject.SetActive(container.crystals > 0);
			transform.GetChild(3).gameObject.SetActive(container.exp > 0);
		}
        // The collider is off during the toss and comes back as solid after 0.29 seconds so the
        // pickup can land.
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Rigidbody>().useGravity = true;
        if (GetComponent<Rigidbody>() != null)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            body.velocity = new Vector3(Random.Range(0.12f, 0.122f) * (Random.value > 0.5f ? 1 : -1), 1.03f, Random.Range(0.12f, 0.122f) * (Random.value > 0.5f ? 1 : -1)) * 0.3f;
        }
        yield return new WaitForSeconds(0.29f);
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<BoxCollider>().isTrigger = false;
    }

    IEnumerator OnCollisionEnter(Collision c)
    {
        // Touching units or other pickups starts no settling; any other contact restarts
        // RemovePhysics by name, keeping a single copy running.
        if (c.gameObject.GetComponent<GameUnitInfo>() != null || c.gameObject.GetComponent<LootContainerOnArena>() != null)
            yield break;
        StopCoroutine("RemovePhysics");
        StartCoroutine("RemovePhysics");
    }

    IEnumerator RemovePhysics()
    {
        // Waits until speed falls below about 0.14 (0.02 squared magnitude), then removes the
        // rigidbody and makes the collider a trigger so the player passes through and fires
        // OnTriggerEnter.
        while (GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.02f)
        {
            yield return null;
        }
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        yield return null;
        yield return null;
        Destroy(GetComponent<Rigidbody>());
        yield return null;
		GetComponent<BoxCollider>().isTrigger = true;
    }

    IEnumerator move()
    {
        if (container.lootType == LootContainer.LootType.Backpack)
        {
            GetComponent<BoxCollider>().enabled = false;
            Vector3 targetPoint = GameController.ourGameUnitPlayer.characterMotor.GetPetSummonPosition();
            Vector3 startPoint = transform.position;
            // The target lies 1.6 offsets past the summon point and the arc lasts 0.8 seconds; at
            // time 0.4 the height bonus peaks at 0.16 * 16.5 = 2.64.
            targetPoint = targetPoint + (targetPoint - startPoint) * 1.6f;
            float time = 0;
            float totalTime = 0.4f;
            while (time < totalTime * 2)
            {
                time = time + Time.deltaTime;
                Vector3 newPosition = Vector3.Lerp(startPoint, targetPoint, time / (totalTime * 2));
                //f(x) = -(x-b)^2 + b^2 - это парабола, проходящая через две точки x = 0 и x = 2b, с максимумом на полпути
                newPosition.y = newPosition.y + (-(time - totalTime) * (time - totalTime) + totalTime * totalTime) * 16.5f;
                transform.position = newPosition;
                yield return null;
            }
            GetComponent<BoxCollider>().enabled = true;
        }
        yield break;
    }
    void Update()
    {
        stayTime += Time.deltaTime;
    }
	
    void OnTriggerEnter(Collider c)
    {
        if (!isActive)
            return;
		if(stayTime < 4f && container.lootType == LootContainer.LootType.Backpack)
			return;
        if (GameController.ourGameUnitPlayer != null)
            if (GameController.ourGameUnitPlayer.gameObject == c.gameObject)
                if (GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0)
                {
					if( !PhotonNetwork.offlineMode )
					{
						// Clearing isActive right after makes further trigger contacts do nothing.
						photonView.RPC("GetLoot", PhotonTargets.All, GameController.ourGameUnitPlayer.photonView.viewID);
					}
					else 
					{
						GetLoot( GameController.ourGameUnitPlayer.photonView.viewID );
					}
                    isActive = false;
                }
    }
	
	[RPC]
	void GetLoot(int viewId)
	{
        isActive = false;
		if(viewId <= 0)
			return;
		if(GameController.ourGameUnitPlayer != null)
		if(GameController.ourGameUnitPlayer.photonView.viewID == viewId)
		{
			LootController lc = GameController.ourGameUnitPlayer.lootController;
			if(lc != null)
			{
				if( !PhotonNetwork.offlineMode )
				{
					// AllBuffered lets later joiners replay the grant; GetData builds a new array
					// before Clear empties the container.
					lc.photonView.RPC("AddLootRPC", PhotonTargets.AllBuffered, new object[] { container.GetData() });
					photonView.RPC("DestroyRPC", PhotonTargets.All);
				}
				else 
				{
					lc.AddLootRPC(container.GetData());
					Destroy(gameObject);
				}
				
				container.Clear();
			}
		}
	}
	
	[RPC]
	void DestroyRPC()
	{
        isActive = false;
        // Only the owner of the pickup's view calls PhotonNetwork.Destroy.
        if (photonView.isMine)
			PhotonNetwork.Destroy(gameObject);
	}
}
