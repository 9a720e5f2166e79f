using UnityEngine;

/// <summary>
/// On a giant's head: while the player is in the trace area and the giant is up, the head looks at
/// the player.
/// </summary>
[System.Serializable]
public class ConTitanHead : MonoBehaviour {

	//HeadTaceEria sets it while the player is in the trace area
	public bool traceFlg;
	//ConTitanWeek sets it when the giant goes down
	public bool endFlg;

	Transform playerPos;

	public void Start(){
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;
	}

	public void Update(){
		if(traceFlg && !endFlg){
			transform.LookAt(playerPos);
		}
	}
}
