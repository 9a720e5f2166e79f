/*
 * Handles hits on a titan's weak point: an AttackEria-tagged collider entering this trigger,
 * outside the owning titan's maepaku animation, either counts a hit or marks the weak point as
 * struck. The titan named "70" absorbs its first two hits and sets ConTitan.hissatu on the second.
 * Every other titan, and "70" from its third hit on, sets hitWeekFlg. It also stops head tracking
 * through ConTitanHead.endFlg, plays sounds and spawns a blood effect beside this object. After
 * that, hitWeekFlg blocks any further hits.
 */
using UnityEngine;

[System.Serializable]
public class ConTitanWeek : MonoBehaviour {

	//パーツゴーレムは弱点をヒットしたフラグ
	public bool hitWeekFlg;
	
	ConTitanHead CTHcash;

	Transform myTrans;

	GameObject thisTitan;

	/// <summary>
	/// Counts the hits the titan named "70" has absorbed; it stops at 2.
	/// </summary>
	private int hit;

	public AudioSource se_zangeki2;
	public AudioSource se_tDown;

	//初期化
	public void Start () {

		myTrans = transform;

		serachThisTitan();
	}
	
	//終了
	public void Update(){}
	
	//弱点に乳等の何かが当たったら(アタリ判定は球)
	public void OnTriggerEnter(Collider c){

		if(c.tag == "AttackEria" && !thisTitan.animation.IsPlaying("maepaku") && !hitWeekFlg){
			//表示されているアニメーションが「maepaku」だった時にロックする
			//弱点にあたった時のアニメーションに分岐するブーリアンを真にする
			if(thisTitan.name == "70" && hit < 2){
				//雄叫び
				if(hit > 0){
					((ConTitan)thisTitan.GetComponent(typeof(ConTitan))).hissatu = true;
				}

				hit++;

				se_zangeki2.Play();
			}else{
				hitWeekFlg = true;

				//目線判定を切る
				traceEnd();

				if(!se_zangeki2.isPlaying){
					se_zangeki2.Play();
					se_tDown.Play();
				}

				//出血エフェクト
				GameObject obj = (GameObject)Instantiate(Resources.Load("blood2",typeof(GameObject)),transform.position,Quaternion.identity);
				//回転変更
				Quaternion rot;
				rot = obj.transform.localRotation;
				rot.x = 0;
				obj.transform.localRotation = rot;
				rot = obj.transform.localRotation;
				rot.y = 0;
				obj.transform.localRotation = rot;
				rot = obj.transform.localRotation;
				rot.z = 0;
				obj.transform.localRotation = rot;
				//以下で後ろ向き
				obj.transform.Rotate(new Vector3(0,180,0));
				//自部件に設定
				obj.transform.parent = transform.parent;
			}

		}
	}

	//目線判定を切る
	public void traceEnd(){
		//目線判定を切る
		CTHcash = (ConTitanHead)myTrans.parent.GetComponentInChildren(typeof(ConTitanHead));
		// ConTitanHead is looked up among the parent's children on every call, so a head component
		// must exist under the same parent.
		CTHcash.endFlg = true;
	}
	
	//この怪物を出しているチタンの名前を取得
	public void serachThisTitan(){
		//初期化において、この「ConTitanWeek」スクリプトがアタッチされているオブジェクトを取得
		//これは、弱点部位を指す
		thisTitan = gameObject;
		
		//無限ループ
		while(thisTitan.GetComponent(typeof(ConTitan)) == null){
			//2回目以降は、怪物を出しているチタンにアクセス
			thisTitan = thisTitan.transform.parent.gameObject;
		}
	}
}
