/*
 * Runs the wire launch in a coroutine that loops every 0.01 s and ties the positions of the
 * player, wire A and wire B to the current launch state. When hassya is set, wire B is fired
 * toward the "target" object. Once wire B sticks to something (syoutotu) and ConChara2's btWire is
 * set, wire A's spring is shortened and wire A is pushed along so the player follows it. btJump
 * sends wire B back. Recovery happens once wire B is within range, and it resets every flag,
 * including ConChara2's button flags. The camera pivot follows wire A while wire A is moving fast
 * and the player otherwise.
 */
using UnityEngine;
using System.Collections;

public class RittaiKidou : MonoBehaviour {
	private GameObject wireA;
	private GameObject wireB;
	private GameObject player;
	private Transform playerPos;
	private Transform wireAPos;
	private Transform wireBPos;
	private GameObject target;
	/// <summary>
	/// Set by OnCollisionEnter when wire B sticks; only wireBkaisyuu clears it.
	/// </summary>
	private bool syoutotu = false;
	private ConChara2 CC2chash;
	/// <summary>
	/// Always used doubled, so wire B is recovered within 4 units of the player.
	/// </summary>
	private int kaisyuuEria = 2;
	private int wireBspeed = 30;
	public int wireBForth = 2000;
	public bool hassya = false;
	private bool wireBshotFlg =false;
	private bool wireBreturnFlg = false;
	private bool wireActionAFlg = false;
	private FollowTransform followTransformChash;
	public bool wireActionFlg = false;
	public float playerPosCon = 0.7f;
	private bool hitTitanFlg = false;
	private Transform tmpTitanPos;
	/// <summary>
	/// Spring length taken from the upgrade level in fixStatus, and restored on each recovery after
	/// a pull has shortened it to 1.
	/// </summary>
	private int maxLength;
	/// <summary>
	/// Speed threshold: while wire A moves faster than 2, it drives the player's position; at 2 or
	/// less, the player drives it.
	/// </summary>
	private int mag = 2;
	public AudioSource se_rittai; 
	public AudioSource se_return; 
	
	IEnumerator Start () {
		init();
		while(true){
			/*位置制御*/
			// 0が発射前、1が発射してからワイヤBが何かにくっつくまで、2がくっついた後のプレイヤーの動きと位置制御
			if(!CC2chash.holdMeflg){
				if(!hassya){
					if(wireA.rigidbody.velocity.magnitude>mag){
						wireBPos.position = playerPos.position = wireAPos.position;
					}
					else
						wireAPos.position = wireBPos.position = playerPos.position;
					
				}else if(!wireActionFlg){
					if(wireA.rigidbody.velocity.magnitude>mag)
						playerPos.position = wireAPos.position;
					else
						wireAPos.position = playerPos.position;
				}else{
					playerPos.position = wireAPos.position;
				}
			}else{
				wireAPos.position = wireBPos.position = playerPos.position;
			}
			// wireBshotFlg makes the shot fire once per launch, even though hassya stays true
			// across loops.
			if(hassya && !wireBshotFlg){
				if(!se_rittai.isPlaying)
					se_rittai.Play();
				wireBshot();
			}
			
			
			// Runs on every loop while the button flag and the hit both hold. The first pass
			// clears wire A's local rotation components, aims it at wire B, frees it and pushes it
			// 500 along local y. Later passes push it 300 after a short wait.
			if(CC2chash.btWire && syoutotu){
				wireActionFlg = true;
				if(!se_return.isPlaying)
					se_return.Play();
				if(!wireActionAFlg){
					wireActionAFlg = true;
					wireA.GetComponent<SpringJoint>().maxDistance = 1;
					
					Quaternion rotA = wireAPos.localRotation;
					rotA.x = 0;
					wireAPos.localRotation = rotA;
					rotA = wireAPos.localRotation;
					rotA.y = 0;
					wireAPos.localRotation = rotA;
					rotA = wireAPos.localRotation;
					rotA.z = 0;
					wireAPos.localRotation = rotA;
					wireDirectionCon(wireAPos,wireB);
  					wireA.rigidbody.isKinematic =false;
					wireA.rigidbody.AddRelativeForce( new Vector3(0,500,0));
					changeFollowTarget(wireAPos);
					yield return new WaitForSeconds(0.01f);
				}else{
					wireA.rigidbody.isKinematic =false;
					wireA.GetComponent<SpringJoint>().maxDistance =1;
					yield return new WaitForSeconds(0.01f);
					wireA.rigidbody.AddRelativeForce( new Vector3(0,300,0));
					changeFollowTarget(wireAPos);
				}
				
			}
			// After a titan hit, wire B is pinned to the titan's transform until its return
			// starts.
			if(hitTitanFlg && !wireBreturnFlg)
				wireBPos.position = tmpTitanPos.position;
			/*一回転回避*/
			if(CC2chash.btJump && hassya){
				wireBreturnFlg = true;
			}
			if(wireBreturnFlg){
				wireReturn();
			};
			/*回収*/
			if(syoutotu && isWireBkaisyuu(kaisyuuEria*2))
				wireBkaisyuu();
			
			playerEria();
			// Once wire A has slowed, it is frozen and the camera goes back to the player.
			if(!(wireA.rigidbody.velocity.magnitude>mag)){
				wireA.rigidbody.isKinematic =true;
				changeFollowTarget(playerPos);
			}
				
			yield return new WaitForSeconds(0.01f);
		}
		
	}
	void Update () {
	
	}
	void LateUpdate () {

	}
	/// <summary>
	/// Hits with "Ground" or the four wall names are ignored, and so is any hit before launch. A
	/// hit freezes wire B where it struck; the tag TitanBody or layer 12 marks a titan, whose
	/// transform is kept for pinning.
	/// </summary>
	public void OnCollisionEnter(Collision col) {
		if((col.gameObject.name != "Ground")&& !WallName(col.gameObject.name) && hassya){
			wireB.rigidbody.isKinematic =true;
			syoutotu =true;
			if(col.gameObject.tag == "TitanBody" || col.gameObject.layer == 12){
				hitTitanFlg = true;
				tmpTitanPos = col.gameObject.transform;
			}
		}
	}
	
	/// <summary>
	/// Must run before the loop, since every cached reference comes from scene lookups by name or
	/// tag.
	/// </summary>
	public void init(){
		wireA = GameObject.Find("WireA");
		wireB = GameObject.Find("WireB");
		target = GameObject.Find("target");
		player = GameObject.FindGameObjectWithTag("Player");
		CC2chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		followTransformChash = (FollowTransform)GameObject.Find("CameraPivot").GetComponent(typeof(FollowTransform));
		playerPos = player.transform;
		wireAPos = wireA.transform;
		wireBPos = wireB.transform;
		fixStatus();
	}
	public void wireDirectionCon(Transform m_obj,GameObject m_target){		//ワイヤの方向制御
		m_obj.LookAt(m_target.transform);
		Quaternion rot = m_obj.rotation;
		rot.x = 0;
		m_obj.rotation = rot;
		rot = m_obj.rotation;
		rot.z = 0;
		m_obj.rotation = rot;
	}
	/// <summary>
	/// The force is in local space after aiming: 200 up and wireBForth forward, which is 2000 at
	/// lvWire 1.
	/// </summary>
	public void wireBshot(){	
		wireBshotFlg =true;
		wireDirectionCon(wireBPos,target);
  		wireB.rigidbody.isKinematic =false;
		wireB.rigidbody.AddRelativeForce( new Vector3(0,200,wireBForth));
	}
	
	/// <summary>
	/// True at or inside the radius. With m_eria 4, a distance of 4 returns true and a distance of
	/// 4.1 returns false.
	/// </summary>
	public bool isWireBkaisyuu(int m_eria){
		return !(Vector3.Distance(wireBPos.position,playerPos.position)>m_eria);
	}
	/// <summary>
	/// Clears ConChara2's btJump and btWire so that a held press does not relaunch the pull or the
	/// return on the next loop.
	/// </summary>
	public void wireBkaisyuu(){
		wireB.rigidbody.isKinematic =true;
		syoutotu = false;
		hassya = false;
		wireBshotFlg =false;
		wireB.collider.isTrigger =false;
		wireBreturnFlg = false;
		wireActionFlg = false;
		wireA.GetComponent<SpringJoint>().maxDistance = maxLength;
		if(!(wireA.rigidbody.velocity.magnitude>mag))
			wireA.rigidbody.isKinematic =true;
		wireActionAFlg = false;
		CC2chash.btJump = false;
		CC2chash.btWire = false;
		hitTitanFlg = false;
	}
	/// <summary>
	/// LookAt points forward at the player and the 180° turn reverses it, so subtracting forward
	/// moves wire B toward the player at 30 units per second. As a trigger, it passes through
	/// objects on the way.
	/// </summary>
	public void wireReturn(){
		wireB.collider.isTrigger =true;
		wireB.rigidbody.isKinematic =true;
		wireBPos.LookAt(player.transform);
		wireBPos.Rotate(new Vector3(0,180,0));
		wireBPos.position = wireBPos.position - wireBPos.forward * wireBspeed * Time.deltaTime; 
		if(isWireBkaisyuu(kaisyuuEria*2)){
			wireBkaisyuu();
			wireActionAFlg = false;
		}
	}
	
	/// <summary>
	/// After m_limit seconds, sets the return flag so the main loop brings wire B back.
	/// </summary>
	public IEnumerator wireTimeLimit(int m_limit){
		yield return new WaitForSeconds(m_limit);		//死んだ場合などに飛び続ける事を防止
		wireBreturnFlg = true;
		
	}
	
	public void changeFollowTarget(Transform m_trs){				//追いかけるターゲットの変更
		followTransformChash.targetTransform = m_trs;
	}
	
	public bool WallName(string m_name){
		return m_name=="WallInCubeB" || m_name=="WallInCubeF" || m_name=="WallInCubeR"|| m_name=="WallInCubeL";
	}
	
	
	/// <summary>
	/// Clamps the player to y ≥ -1.5, -103 ≤ z ≤ 300 and -200 ≤ x ≤ 200. For example, z = -110
	/// becomes -103.
	/// </summary>
	public void playerEria(){
		Vector3 pos;
		if(!(playerPos.position.y>=-1.5f)){
			pos = playerPos.position;
			pos.y = -1.5f;
			playerPos.position = pos;
		}
		if(!(playerPos.position.z>=-103)){
			pos = playerPos.position;
			pos.z = -103;
			playerPos.position = pos;
		}else if(!(playerPos.position.z<=300)){
			pos = playerPos.position;
			pos.z = 300;
			playerPos.position = pos;
		}
		if(!(playerPos.position.x>=-200)){
			pos = playerPos.position;
			pos.x = -200;
			playerPos.position = pos;
		}else if(!(playerPos.position.x<=200)){
			pos = playerPos.position;
			pos.x = 200;
			playerPos.position = pos;
		}
		
	}
	public void fixStatus(){
		// lvWire defaults to 1. At level 3, maxLength is 30+6=36 and wireBForth is 2000+200=2200.
		maxLength = 30 +(PlayerPrefs.GetInt("lvWire",1)-1)*3;
		wireBForth = 2000+(PlayerPrefs.GetInt("lvWire",1)-1)*100;
		wireA.GetComponent<SpringJoint>().maxDistance = maxLength;
	}
}
