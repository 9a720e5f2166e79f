/*
 * Controls the parent object's height while it touches Bile or BileIn triggers, and passes
 * movement orders to RittaiKidou on the WireB object. Inside a Bile trigger playerPosCon is set to
 * -1, and it goes back to 0.7 on exit. In a BileIn trigger the parent rises 5 units on entry and
 * again on every physics step it stays, so it keeps climbing until it leaves.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAsimoto : MonoBehaviour {
	
	private RittaiKidou RKcash;
	
	private Transform playerPos;

	//初期化
	public void Start () {
		RKcash = ((RittaiKidou)GameObject.Find("WireB").GetComponent(typeof(RittaiKidou)));

		playerPos = transform.parent;
	}
	
	//終了
	public void Update(){}

	public void OnTriggerEnter(Collider c){

		//高さに付いて
		//プレイヤータグがバイルタグを持っているコリジョンに反応したら
		if(c.tag == "Bile"){
			//立体モーションの命令を変更
			RKcash.playerPosCon = -1;

			//当たった時のプレイヤーのy座標を固定化
			float fixY = playerPos.transform.position.y ;
			// Reading y and writing the same value back leaves the position unchanged; the real
			// effect of this branch is the playerPosCon change.
			Vector3 pos = playerPos.position;
			pos.y = fixY ;
			playerPos.position = pos;

		}
		else if(c.tag == "BileIn"){
			//当たった時のプレイヤーのy座標、更に5上げた座標を固定化
			float fixY =  playerPos.transform.position.y + 5;
			Vector3 pos = playerPos.position;
			pos.y = fixY ;
			playerPos.position = pos;
		}
	}
	
	public void OnTriggerStay(Collider c){

		//高さに付いて
		//プレイヤータグがバイルタグを持っているコリジョンに反応したら
		if(c.tag == "Bile"){
			//立体モーションの命令を変更
			RKcash.playerPosCon = -1;
			
			//当たった時のプレイヤーのy座標を固定化
			float fixY = playerPos.transform.position.y ;
			Vector3 pos = playerPos.position;
			pos.y = fixY ;
			playerPos.position = pos;
			
		}
		else if(c.tag == "BileIn"){
			//当たった時のプレイヤーのy座標、更に5上げた座標を固定化
			float fixY =  playerPos.transform.position.y  + 5;
			Vector3 pos = playerPos.position;
			pos.y = fixY ;
			playerPos.position = pos;
		}
	}

	public void OnTriggerExit(Collider c){
		if(c.tag == "Bile"){
			//立体モーションの命令を変更
			RKcash.playerPosCon = 0.7f;
		}
	}
}
