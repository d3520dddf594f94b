/*
 * A plate that sinks while something stands on it and erases a save slot when it bottoms out.
 * While it sinks or rises, a coroutine moves it between its start height and minimumY below that.
 * The coroutine feeds the plate's relative height to ScreenEffect, which drives the TV material's
 * slice effect and performs the deletion once. Whatever stands on the plate is parented to it so
 * it moves with it.
 */
using UnityEngine;
using System.Collections;
using BRIBEVEL.Data.PersistantData;

[RequireComponent(typeof(FMOD_StudioEventEmitter))]
public class PressurePlate : MonoBehaviour {
	public int slotNumber;
	public StaticGlobals.GameMode slotMode;
	public bool pressure = false;
	public Renderer tv;
	public Transform affectedTransform;
	public FMOD_StudioEventEmitter sound;
	float maxY, minY;
	[Space(20f)]
	public float minimumY = 0.05f;
	public float sinkSpeed = 0.1f;
	bool alreadyDeleted = false;
	// Use this for initialization
	void Start () {
		maxY = affectedTransform.position.y;
		// With minimumY 0.05 and sinkSpeed 0.1, the plate bottoms out in 0.5 s and rises back in
		// 0.125 s, because GoUp moves four times faster.
		minY = affectedTransform.position.y - minimumY;
		StartCoroutine (GoUp ());
	}
	
	void OnTriggerEnter(Collider hit){
		pressure = true;
		StopAllCoroutines();
		StartCoroutine (GoDown ());
		try {
			sound.getParameter("deleted").setValue(0f);
			sound.Play();
		}
		catch(System.Exception ex) {
			Debug.Log(ex.Message);
		}
		Utils.GetUpmostParent(hit.gameObject.transform).parent = affectedTransform.transform;
	}

	IEnumerator GoDown(){
		// The height is clamped at minY, so while the plate is pressed this loop keeps running and
		// calls ScreenEffect every frame with a factor of 0.
		while (pressure && affectedTransform.position.y >= minY) {
			float posFactor = (affectedTransform.position.y - minY)/(maxY - minY);
			ScreenEffect(posFactor);
			affectedTransform.position = new Vector3(affectedTransform.position.x, Mathf.Max(affectedTransform.position.y - sinkSpeed * Time.deltaTime, minY), affectedTransform.position.z);
			yield return null;
		}
		yield return null;
	}
	IEnumerator GoUp(){
		while (!pressure && affectedTransform.position.y < maxY) {
			float posFactor = (affectedTransform.position.y - minY)/(maxY - minY);
			ScreenEffect(posFactor);
			affectedTransform.position = new Vector3(affectedTransform.position.x, Mathf.Min(affectedTransform.position.y + sinkSpeed * 4 * Time.deltaTime, maxY), affectedTransform.position.z);
			yield return null;
		}
		if(affectedTransform.position.y >= maxY) {
			// Only a full return to the top lets the slot be deleted again.
			alreadyDeleted = false;
			tv.sharedMaterial.SetFloat("_SliceAmount", 0);
		}
		yield return null;
	}

	void OnTriggerExit(Collider hit){
		pressure = false;
		StopAllCoroutines();
		sound.Stop();
		StartCoroutine (GoUp ());
		Utils.GetUpmostParent(hit.gameObject.transform).parent = null;
	}

	void ScreenEffect(float factor) {
		// After a deletion the slice effect stays at 0 until the plate resets at the top.
		if(alreadyDeleted) {
			tv.sharedMaterial.SetFloat("_SliceAmount", 0);
			return;
		}
		if(factor <= 0){
			sound.getParameter("deleted").setValue(1f);
			Debug.LogWarning("Deleted slot " + slotNumber);
			PersistantDataManager.ResetSlot(slotNumber, slotMode);
			tv.GetComponent<SlotTV>().RefreshTV();
			alreadyDeleted = true;
		}
		tv.sharedMaterial.SetFloat("_SliceAmount", 1f-factor); 
	}
}
