/*
 * Moves this object back to its starting position every 0.1 seconds unless touch is true. Setting
 * touch lets it move freely, and clearing it snaps it back to where Start found it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PosReset : MonoBehaviour {

	//座標をリセットするかどうかのブーリアン
	public bool touch;

	//リセット先の座標
	private Vector3 pos;
	

	//初期化
	public IEnumerator Start(){

		//アタッチされているオブジェクトの最初の座標を保持しておく
		pos = transform.position;

		//無限ループ
		while(true){

			//もし座標リセットが想否ならば
			if(!touch){
				//毎回自身の座標を初期座標にする
				transform.position = pos;
			}

			yield return new WaitForSeconds(0.1f);

		}
	}

	public void Main () {
	}
}
