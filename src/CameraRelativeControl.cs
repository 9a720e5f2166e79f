using UnityEngine;

/// <summary>
/// On the Player: walks it by the move pad's offset, turned to the camera pivot's facing; the camera
/// pad turns the pivot; a jump request lifts it while it stands, and gravity brings it down.
/// </summary>
[System.Serializable]
public class CameraRelativeControl : MonoBehaviour {

	public CharacterController character;
	//ConChara2 sets it for one pass of its loop on a jump tap
	public bool canJump;
	public float speed;
	public float jumpSpeed;
	//degrees a second for each unit the camera pad is pushed sideways
	public float rotationSpeed;

	ConChara2 cc2Chash;
	Vector3 velocity;

	public CameraRelativeControl(){
		rotationSpeed = 60;
	}

	public void Start(){
		character = (CharacterController)GetComponent(typeof(CharacterController));
		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		fixStatus();
	}

	/// <summary>
	/// Speed and jump grow with their levels: level 1 gives 5 and 8, each level above adds 0.5.
	/// </summary>
	public void fixStatus(){
		speed = 5 + (PlayerPrefs.GetInt("lvSpeed",1)-1)*0.5f;
		jumpSpeed = 8 + (PlayerPrefs.GetInt("lvJump",1)-1)*0.5f;
	}

	public void Update(){
		// The pads' offsets from their rests; a pad pushed 2 units gives full speed.
		Vector3 pad = cc2Chash.GUI_CharaCon.transform.position - cc2Chash.GUI_CharaConPos;
		Vector3 move = cc2Chash.cameraPivot.rotation * new Vector3(pad.x, 0, pad.y) * (speed / 2);
		if(move.magnitude > 0.01f){
			transform.rotation = Quaternion.LookRotation(move);
		}
		float turn = cc2Chash.GUI_CameraCon.transform.position.x - cc2Chash.GUI_CameraConPos.x;
		cc2Chash.cameraPivot.Rotate(new Vector3(0, turn * rotationSpeed * Time.deltaTime, 0));
		if(character.isGrounded){
			velocity.y = canJump ? jumpSpeed : 0;
		}
		velocity.y += Physics.gravity.y * Time.deltaTime;
		character.Move((move + velocity) * Time.deltaTime);
	}
}
