using UnityEngine;

/// <summary>
/// On CameraPivot: each frame it takes the position of targetTransform, which RittaiKidou switches
/// between the player and wire A.
/// </summary>
[System.Serializable]
public class FollowTransform : MonoBehaviour {

	public Transform targetTransform;

	public void LateUpdate(){
		if(targetTransform != null){
			transform.position = targetTransform.position;
		}
	}
}
