/*
 * Sets the sibling ConTitanHead's traceFlg while the player is inside this trigger and clears it
 * when the player leaves, so head tracking depends on the player being in this area.
 */
using UnityEngine;

[System.Serializable]
public class HeadTaceEria : MonoBehaviour {
	
	ConTitanHead CTHcash;

	//初期化
	public void Start () {
		// 親以下にアタッチされている「ConTitanHead」にアクセス
		CTHcash = (ConTitanHead)transform.parent.GetComponentInChildren(typeof(ConTitanHead));
	}

	//終了
	public void Update(){}

	public void OnTriggerStay(Collider c){

		//対象がプレイヤーならば
		if(c.tag == "Player"){

			//対象をロックオンする
			CTHcash.traceFlg = true;

		}
	}

	public void OnTriggerExit(Collider c){

		//対象がプレイヤーならば
		if(c.tag == "Player"){

			//対象をロックオンしない
			CTHcash.traceFlg = false;
		}
	}
}
