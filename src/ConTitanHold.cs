/*
 * Lets a part of a titan grab the player: while the player stays inside this object's trigger
 * during certain animations of the owning titan, a coroutine moves the player onto this object
 * every 0.01 seconds. Start caches the player, the ConChara2 on the main camera and the nearest
 * ancestor that has ConTitan. The trigger callbacks then use that titan's name and animation state
 * to set cathPlayerFlg, resize this BoxCollider and write holdMeflg, dassyutu and life on the
 * shared ConChara2. Damage is dealt on entry, OnTriggerStay keeps the grab going, and
 * OnTriggerExit releases it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConTitanHold : MonoBehaviour {

	//巨神のコールキャラ(Player)の追従用ブーリアン
	public bool cathPlayerFlg;
	//プレイヤー座標
	Transform playerPos;
	//この「ConTitanHold」にアタッチされている自身の座標
	Transform myPos;
	//目になるキャラが死んだ時ののブーリアン
	public bool titanDeadFlg;

	/// <summary>
	/// Player state found on the main camera; this class writes its holdMeflg, dassyutu and life
	/// fields.
	/// </summary>
	ConChara2 cc2Chash;

	/// <summary>
	/// Threshold for cc2Chash.dassyutu that chooses the collider size in OnTriggerStay.
	/// </summary>
	int dassyutuMax;
	
	GameObject thisTitan;

	//咀嚼音
	public AudioSource se_hold;

	public ConTitanHold(){
		dassyutuMax = 10;
	}

	//初期化
	public IEnumerator Start(){

		init();

		// Must run after init and before the loop, because every trigger callback reads
		// thisTitan's name and animations; it needs this object or an ancestor to carry ConTitan.
		serachThisTitan();

		
		while (true) {
		
				//プレイヤーが巨神の出す目に到達時、追従状態にする
				if(cathPlayerFlg){
					//プレイヤーを自身の座標に追従させる
					playerPos.position = myPos.position;
				}
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	//終了
	public void Update(){}
	
	//初期化
	public void init(){
		//プレイヤー追従用に、プレイヤータグにアクセス
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;

		//この「ConTitanHold」にアタッチされている自身の座標を取得
		myPos = transform;

		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
	}
	
	//パーツ(目)に何か当たった時
	public void OnTriggerEnter(Collider c){

		//プレイヤーが当たって、発声中ではない時
		if(c.tag == "Player" && !se_hold.isPlaying){

			// Damage uses a narrower animation set than the grab: isHoldOn leaves out maepaku and
			// uepaku, so contact during those can still grab in OnTriggerStay but deals no damage.
			// The se_hold check above allows at most one hit while the sound is playing.
			if(isHoldOn()){

				//発声する
				se_hold.Play();

				//プレイヤーにダメージ
				if(thisTitan.name == "70"){
					// Damage depends on the titan's name: "70" deals 40, "50" deals 30, "45" deals
					// 20, and any other name deals 10.
					playerDamege (40);
				}else if(thisTitan.name == "50"){
					playerDamege (30);
				}else if(thisTitan.name == "45"){
					playerDamege (20);
				}else {
					playerDamege (10);
				}
			}
		}

		// Runs apart from the player check: the titan named "70" spawns a Block prefab at this
		// position when this trigger touches an object named Ground, unless its ConTitan.deadFlg
		// is set.
		if (thisTitan.name == "70" && c.gameObject.name == "Ground" && !((ConTitan)thisTitan.GetComponent (typeof(ConTitan))).deadFlg){
			Instantiate(Resources.Load("Block",typeof(GameObject)), transform.position, Quaternion.identity);
		}
	}

	public void OnTriggerStay(Collider c){
		
		//プレイヤーが当たったら
		if(c.tag == "Player"){
			//目が開いていて、捕食できるアニメーションだったら
			if(!titanDeadFlg && isHoldAnime() && thisTitan.name != "70"){
				//巨神の目でプレイヤーを捕らえたブーリアンを真にする
				cathPlayerFlg = true;
			
				cc2Chash.holdMeflg = true;


				// While dassyutu is below dassyutuMax, the box grows to 2 on each axis so the
				// player stays inside. Once it reaches 10, the box shrinks to 0.5 on each axis, so
				// the player can end up outside it and OnTriggerExit runs.
				if(cc2Chash.dassyutu < dassyutuMax){
					colChange(2,2,2);
				}else{
					//コリジョンサイズ大
					colChange(0.5f,0.5f,0.5f);
				}
			}else{
				//巨神の目でプレイヤーを捕らえたブーリアンを偽にする
				cathPlayerFlg = false;
			}
		
		}
	
	}

	public void OnTriggerExit(Collider c){
		
		//プレイヤーが当たったら
		if(c.tag == "Player" && thisTitan.name != "70"){
			//巨神の目でプレイヤーを捕らえたブーリアンを偽にする
			cathPlayerFlg = false;
			
			//コリジョンサイズ
			colChange(1,0.5f,0.5f);
			
			cc2Chash.holdMeflg = false;
			
			// Exit sets the counter back to zero, so the next grab starts below dassyutuMax again.
			cc2Chash.dassyutu = 0;
		}
		
	}

	//コリジョンサイズチェンジ
	public void colChange(float m_x,float m_y,float m_z){
		Vector3 size;
		//m_xを受けて、xのサイズをm_xにする
		size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
		// Each axis is read and written back on its own because size returns a Vector3 copy; the
		// final size is (m_x, m_y, m_z).
		size.x = m_x;
		((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;

		size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
		size.y = m_y;
		((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;

		size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
		size.z = m_z;
		((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;
	}
	
	//この怪物を出しているチタンの名前を取得
	public void serachThisTitan(){
		
		//初期化において、この「ConTitanHold」スクリプトがアタッチされているオブジェクトを取得
		//これは、目のことを指す
		thisTitan = gameObject;
		
		//無限ループ
		while(thisTitan.GetComponent(typeof(ConTitan)) == null){
			//2回目以降は、怪物を出しているチタンにアクセス
			thisTitan = thisTitan.transform.parent.gameObject;
		}
	}


	//始動中のアニメーションを見る
	public bool isHoldAnime(){
		// True while any grab animation is playing; uepaku counts only for the titan named "50".
		return (thisTitan.animation.IsPlaying("asimoto") || thisTitan.animation.IsPlaying("maepaku") || thisTitan.animation.IsPlaying("tyuudan") || thisTitan.animation.IsPlaying("joudan") || thisTitan.animation.IsPlaying("headSliding") || (thisTitan.name == "50" && thisTitan.animation.IsPlaying("uepaku")));
	}

	public bool isHoldOn(){
		return (thisTitan.animation.IsPlaying("asimoto") || thisTitan.animation.IsPlaying("tyuudan") || thisTitan.animation.IsPlaying("joudan") || thisTitan.animation.IsPlaying("headSliding"));
	}


	public void playerDamege(int m_dam){
			// Life is clamped at 0: for example, life 25 hit for 40 ends at 0, not -15.
			cc2Chash.life -= m_dam;

			if(cc2Chash.life <= 0){
				cc2Chash.life = 0;
			}
	}

}
