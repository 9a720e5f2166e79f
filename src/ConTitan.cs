using UnityEngine;

/// <summary>
/// On a giant's root, named by its size. It senses the player through its own trigger box, turns
/// and walks toward them, attacks within reach, and goes down when its weak point is hit.
/// </summary>
[System.Serializable]
public class ConTitan : MonoBehaviour {

	public float speed;
	public float rotSpeed;
	public float animeSpeed;
	public bool deadFlg;
	// Set by ConTitanWeek: the next attack is hissatu.
	public bool hissatu;

	ConChara2 cc2Chash;
	ConTitanWeek CTWcash;
	Transform playerPos;
	bool playerInFlg;
	string[] attackList;

	public ConTitan(){
		speed = 5;
		rotSpeed = 0.1f;
		animeSpeed = 1;
	}

	public void Start(){
		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		cc2Chash.titanList++;
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		CTWcash = (ConTitanWeek)GetComponentInChildren(typeof(ConTitanWeek));
		// The attacks its hitboxes know: uepaku and roring are for "50" only.
		if(name == "50"){
			attackList = new string[]{"asimoto","maepaku","tyuudan","joudan","headSliding","humituke","uepaku","roring"};
		}else{
			attackList = new string[]{"asimoto","maepaku","tyuudan","joudan","headSliding","humituke"};
		}
		foreach(string a in attackList){
			animation[a].wrapMode = WrapMode.Once;
		}
		animation["hissatu"].wrapMode = WrapMode.Once;
		animation["down"].wrapMode = WrapMode.Once;
		conAnimeSpeed();
		animation.CrossFade("stand");
	}

	public void Update(){
		if(deadFlg){
			return;
		}
		if(CTWcash.hitWeekFlg){
			titanDown();
			return;
		}
		if(!playerInFlg || isAttack()){
			return;
		}
		Vector3 dir = playerPos.position - transform.position;
		dir.y = 0;
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), rotSpeed);
		// Within reach, a third of its size and 3 more, it attacks.
		if(dir.magnitude < UnityScript.Lang.UnityBuiltins.parseInt(name) / 3 + 3){
			attack();
		}else{
			transform.position = transform.position + transform.forward * speed * Time.deltaTime;
			animation.CrossFade("walk");
		}
	}

	public void OnTriggerStay(Collider c){
		if(c.tag == "Player"){
			playerInFlg = true;
		}
	}

	public void OnTriggerExit(Collider c){
		if(c.tag == "Player"){
			playerInFlg = false;
			animation.CrossFade("stand");
		}
	}

	public void attack(){
		if(hissatu){
			hissatu = false;
			animation.CrossFade("hissatu");
		}else{
			animation.CrossFade(attackList[Random.Range(0, attackList.Length)]);
		}
		animation.CrossFadeQueued("stand");
	}

	public bool isAttack(){
		foreach(string a in attackList){
			if(animation.IsPlaying(a)){
				return true;
			}
		}
		return animation.IsPlaying("hissatu");
	}

	/// <summary>
	/// Every clip plays at animeSpeed.
	/// </summary>
	public void conAnimeSpeed(){
		foreach(AnimationState s in animation){
			s.speed = animeSpeed;
		}
	}

	/// <summary>
	/// Leaves the count of giants and adds its size, read as a number, to the stage's points.
	/// </summary>
	public void titanDown(){
		deadFlg = true;
		animation.CrossFade("down");
		cc2Chash.titanList--;
		cc2Chash.point += UnityScript.Lang.UnityBuiltins.parseInt(name);
	}
}
