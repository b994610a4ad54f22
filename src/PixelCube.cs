/*
 * Animates a dropped loot cube. Start skins its atlas sprites and throws the cube, and the first
 * landing starts OnGround, which waits for the cube to settle and then opens it. If pokenon has a
 * baseMOBMotor, the unit is swapped for a soul effect and removed through
 * InstantDestroyMOBFromNet, and FlySoulToPixelCube then arcs a flying soul into the cube.
 * Otherwise LootWidget is told the cube is empty. Both paths end in OnClose, which closes the cube
 * and destroys it along with Soulmon_flyGameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PixelCube : MonoBehaviour {

	public GameObject PixelCube_FX;
	public GameObject soulmon;
	public GameObject soulmon_fly;
	public GameUnit pokenon;

	GameObject Soulmon_flyGameObject;
	bool isOnGround;

	IEnumerator Start () {
		yield return null;
		#region LootPixalBlock
		// Each child SetTextureFromAtlas gets the texture's grid size and the cell at
		// atlasPositions[4,1], and Init applies them.
		int countX = Mathf.RoundToInt(BaseStoredItem.sizeTexture.x);
		int countY = Mathf.RoundToInt(BaseStoredItem.sizeTexture.y);

		int positionX = Mathf.RoundToInt(BaseStoredItem.atlasPositions[4,1].x);
		int positionY = Mathf.RoundToInt(BaseStoredItem.atlasPositions[4,1].y);


		SetTextureFromAtlas[] spriteMgs = this.GetComponentsInChildren<SetTextureFromAtlas> ();
		for(int i=0;i<spriteMgs.Length;i++) {
			spriteMgs[i].countX = countX;
			spriteMgs[i].countY = countY;
			spriteMgs[i].positionX = positionX;
			spriteMgs[i].positionY = positionY;
			spriteMgs[i].Init();
		}
		#endregion
		// The velocity is 6.5 along forward plus 5 along up, so the cube arcs until a collision
		// sets isOnGround.
		this.rigidbody.velocity = (this.transform.forward * 1.3f + this.transform.up) * 5;
	}

    void OnCollisionEnter(Collision _Collision)
    {
		// Hitting a game unit is ignored; only the first other collider counts as landing.
		if (_Collision.gameObject.GetComponent<GameUnitInfo>() != null || isOnGround) {
			return;		
		}
		isOnGround = true;
        StartCoroutine(OnGround());    
    }
				IEnumerator OnGround(){
						GameObject pixelCubeFX = null;
						// Opening waits until the speed drops to about 0.22 (0.05 squared), so the
						// cube is at rest first.
						while (rigidbody.velocity.sqrMagnitude > 0.05f) {

								yield return null;
						}
						animation.Play ("OpenAction");

						pixelCubeFX = (GameObject)Instantiate (PixelCube_FX);
						pixelCubeFX.transform.SetParent (this.transform);
						pixelCubeFX.transform.localPosition = Vector3.zero;
						Destroy (pixelCubeFX, 8);
						// With no unit to capture, the cube tells LootWidget that nothing was
						// caught and closes after about 2 seconds.
						if(pokenon != null &&  pokenon.baseMOBMotor != null)
						{
							yield return new WaitForSeconds(1.15f);
						}
						else
						{
							print ("Soulmon_flyGameObject NOT created");
							yield return new WaitForSeconds(1.99f);
							LootWidget.inst.SetPixelCubeState (false, string.Empty);
							StartCoroutine ("OnClose");
							yield break;
						}
		    	GameObject soulmon_;
						if(pokenon != null &&  pokenon.baseMOBMotor != null){
		        LootWidget.inst.SetPixelCubeState(true,pokenon.baseMOBMotor.MobDisplayName());
				 soulmon_ = (GameObject)Instantiate(soulmon);
					 soulmon_.transform.position = pokenon.gameObject.transform.position + Vector3.up;

						pokenon.baseMOBMotor.InstantDestroyMOBFromNet(true);


						Destroy(soulmon_,8);
						yield return new WaitForSeconds(3.75f);
				// This is spawned 3.75 seconds in, before the 8-second Destroy on soulmon_, so
				// that object's position can still be read.
				Soulmon_flyGameObject = (GameObject)Instantiate(soulmon_fly);
				Soulmon_flyGameObject.transform.position = soulmon_.transform.position;

						StartCoroutine(FlySoulToPixelCube());

						print("Soulmon_flyGameObject created");
	            }
						else
						{
							StartCoroutine(OnClose());
						}
    }

	IEnumerator FlySoulToPixelCube(){
		Vector3 pos = Soulmon_flyGameObject.transform.position;
		Vector3 heightOffset = Vector3.zero;

		// Arc height grows with squared distance: cubes 4 units apart give 16/40*4.5 = 1.8.
		float maxHeight_ =  (pos - this.transform.position).sqrMagnitude / 40 * 4.5f;


		float flyTime = 2;
		float halfTime = flyTime /2;
		float timer = 0 ;

		while (timer < flyTime) {
			
		
			// This parabola over the 2-second flight is 0 at the start and end and peaks at 1 when
			// timer is 1, so the peak lift equals maxHeight_.
			heightOffset = (-(timer - halfTime) * (timer - halfTime) + halfTime * halfTime)*Vector3.up;
			
			Soulmon_flyGameObject.transform.position = ( Vector3.Lerp (pos, this.transform.position, timer/2) + (heightOffset * maxHeight_));
			
			timer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnClose());
	}
	IEnumerator OnClose(){
		yield return null;
		animation.Play("CloseAction");
		yield return new WaitForSeconds(0.85f);
		if(Soulmon_flyGameObject != null){
			Destroy(Soulmon_flyGameObject);
		}
		Destroy(this.gameObject);
	}
}
