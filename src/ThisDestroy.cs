/*
 * Plays a sound on start, then destroys its own object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class ThisDestroy : MonoBehaviour {
	public AudioSource se_destroy; 
	
	IEnumerator Start () {
		se_destroy.Play();
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
		
	}
	void Update () {
		
	}
}
