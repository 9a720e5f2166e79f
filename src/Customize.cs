/*
 * Runs an upgrade screen: a coroutine casts a ray against layer 8 every 0.1 seconds and acts on
 * the button it hits. Levels and the point balance are stored in PlayerPrefs; init loads them,
 * works out each upgrade's cost and writes the labels on tagged TextMesh objects. A purchase
 * subtracts the cost, raises the level by one and reloads the "edit" scene, so the next Start
 * reads the new values; "Bt_ok" loads "selectLv".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Customize : MonoBehaviour {
	
	/// <summary>
	/// Set when a touch begins, so the cursor ray is cast only on the first 0.1-second tick of each
	/// touch; cleared once no finger is on the screen.
	/// </summary>
	private bool oneTopFlg;

	//射線
	private Ray ray;
	private RaycastHit hit;

	//触ったときの射線の発射位置
	private Vector3 touchPos;

	//ゲームデータでのパラメータ現在値
	private int lvLife;
	private int lvAtk;
	private int lvSpeed;
	private int lvJump;
	private int lvWire;

	//ゲームデータでの加減値
	private int ptLife;
	private int ptAtk;
	private int ptSpeed;
	private int ptJump;
	private int ptWire;

	//最大パラメータ
	int maxLife;
	int maxAtk;
	int maxSpeed;
	int maxJump;
	int maxWire;

	//表示レベルゲーム内のテキスト
	private GameObject[] lvText;
	//表示ポイントゲーム内のテキスト
	private GameObject[] ptText;

	//ゲームデータでの現在のポイント
	private int point;

	public AudioSource se_up;
	public AudioSource se_ng;

	public Customize(){
		maxLife = 30;
		maxAtk = 3;
		maxSpeed = 15;
		maxJump = 20;
		maxWire = 30;
	}


	//初期化
	public IEnumerator Start(){

		//各データの導入
		init();

		//シーン映り込み後、0.5秒待って
		//射線を初期化
		yield return new WaitForSeconds(0.5f);

		//無限ループ
		while(true){

			//射線判定にて
			//射線位置をマウスカーソルか、タップした場所にセット

			//画面に最後まで触れた時は
			if(Input.touchCount == 0){
				oneTopFlg = false;
			}

			//画面を触っていて、指が複数かつタップを始めた場所を見つけるフラグが偽の場合
			if(Input.touchCount >= 1 && !oneTopFlg){
				//マウスの位置に射線を飛ばす
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				//査定位置検出の変数をアップ
				oneTopFlg = true;
			}
			else{	//それ以外の場合
				//タップした場所に射線
				ray = Camera.main.ScreenPointToRay(touchPos);
			}

			//検知の対象を、
			int layerMask = 1 << 8;

			//レイキャストビジブルを実行し、射出した射線が、分かりやすいように、SEをボタンタッチ不可の時別に作る
			if(Physics.Raycast (ray, out hit, 100, layerMask)) {
				// hitObj reads the hit field filled by this Raycast, so it is only called after a
				// successful cast.
				hitObj();
			}

			//一区切り待機
			yield return new WaitForSeconds(0.1f);
		}
	
	}
	
	//終了
	public void Update(){}
	
	//射線判定で、何かボタンに着触れた場合
	public void hitObj(){

		//ボタンの名前を
		string hitName = hit.transform.gameObject.name;

		//体力が押された場合
		if(hitName == "Bt_life"){
			//現在のレベルが最大、最小レベル範囲内である場合
			if(!isParamMax(lvLife,maxLife)){
				// paramUp checks the cost against the balance; a button whose level is already at
				// its maximum is ignored without a sound.
				paramUp(point,ptLife,"lvLife");
			}			
		}else if(hitName == "Bt_attack"){
			if(!isParamMax(lvAtk,maxAtk)){
				paramUp(point,ptAtk,"lvAtk");
			}
		}else if(hitName == "Bt_speed"){
			if(!isParamMax(lvSpeed,maxSpeed)){
				paramUp(point,ptSpeed,"lvSpeed");
			}
		}else if(hitName == "Bt_jump"){
			if(!isParamMax(lvJump,maxJump)){
				paramUp(point,ptJump,"lvJump");
			}
		}else if(hitName == "Bt_wire"){
			if(!isParamMax(lvWire,maxWire)){
				paramUp(point,ptWire,"lvWire");
			}
			//決定ボタンはここで
		}else if(hitName == "Bt_ok"){
			// Leaves the screen without saving anything, because paramUp stores each purchase as
			// it happens.
			Application.LoadLevel("selectLv");
		}
	}

	//再初期化
	public void debugStatus(){
		// Sets the saved balance to 10000 and all five levels to 1.
		PlayerPrefs.SetInt("point",10000);
		PlayerPrefs.SetInt("lvLife",1);
		PlayerPrefs.SetInt("lvAtk",1);
		PlayerPrefs.SetInt("lvSpeed",1);
		PlayerPrefs.SetInt("lvJump",1);
		PlayerPrefs.SetInt("lvWire",1);
	}
	
	//各データ初期設定
	public  void init(){

		//持ちポイント取得
		point = PlayerPrefs.GetInt("point",0);
	

		//現在値を取得
		getLv();

		//増減値取得
		setPt();

		//各ゲーム内テキストの
		get3dText(lvText,"Bile");
		get3dText(ptText,"BileIn");

		//射線の発射位置を置いておく
		touchPos = new Vector3(0,0,0);
	}

	//ゲームデータでの現在値データを取る
	public void getLv(){

		//データを取ってきて
		lvLife = PlayerPrefs.GetInt("lvLife",1);
		lvAtk = PlayerPrefs.GetInt("lvAtk",1);
		lvSpeed = PlayerPrefs.GetInt("lvSpeed",1);
		lvJump = PlayerPrefs.GetInt("lvJump",1);
		lvWire = PlayerPrefs.GetInt("lvWire",1);


		//データに突っ込んでおく
		PlayerPrefs.SetInt("lvLife",lvLife);
		PlayerPrefs.SetInt("lvAtk",lvAtk);
		PlayerPrefs.SetInt("lvSpeed",lvSpeed);
		PlayerPrefs.SetInt("lvJump",lvJump);
		PlayerPrefs.SetInt("lvWire",lvWire);
	}

	//上昇値の取得
	public void setPt(){
		
		ptLife = getPt(lvLife);
		// Attack costs ten times its level: attack level 2 gives getPt(20) = 100, while life level
		// 2 gives getPt(2) = 10.
		ptAtk = getPt(lvAtk*10);
		ptSpeed = getPt(lvSpeed);
		ptJump = getPt(lvJump);
		ptWire = getPt(lvWire);
	}

	//上げ値の取得
	public int getPt(int m_lv){
		
		// Cost is 5 per level, capped at 100: level 3 costs 15, and level 20 or higher costs 100.
		int pt = 5;
		pt *= m_lv;
		
		if(pt >= 100){
			pt = 100;
		}
		return pt;
	
	}
	
	//指定した、３次元のテキストを配列に持ってくるために、３次元の自分を取得
	//アタッチしたオブジェクトのタグ名を指定することで
	//そのオブジェクトのテキストを取ってくる
	//オブジェクトのタグ名を指定する
	//引数は
	//現在使いたい配列(ゼロで初期化しておく連想配列の入れ物)
	//使いたい物体のタグ名
	public void get3dText(GameObject[] m_objc, string m_tag){
		
		m_objc = GameObject.FindGameObjectsWithTag(m_tag);
		TextMesh mesh = null;

		//ここから
		// Each object found by tag is matched by name; an object with no TextMesh would throw at
		// the text assignment.
		for(int i = 0, len = m_objc.Length;  i < len; i++){
			mesh = ((TextMesh)m_objc[i].GetComponent("TextMesh"));
			string objName = m_objc[i].name;
			if(objName == "Text_point"){
				mesh.text = point + "P";
			}else if(objName == "Text_life"){
				mesh.text  = "LIFE Lv." +  lvLife;
			}else if(objName == "Text_attack"){
				mesh.text = "ATTACK Lv." +  lvAtk;
			}else if(objName == "Text_speed"){
				mesh.text = "SPEED Lv." +  lvSpeed;
			}else if(objName == "Text_jump"){
				mesh.text = "JUMP Lv." +  lvJump;
			}else if(objName == "Text_wire"){
				mesh.text = "WIRE Lv." +  lvWire;
			}else if(objName == "Point_life"){
				if(isParamMax(lvLife, maxLife)){
					mesh.text = "-";
				}else{
					mesh.text = ptLife +  "P";
				}
			}else if(objName == "Point_attack"){
				if(isParamMax(lvAtk, maxAtk)){
					mesh.text = "-";
				}else{
					mesh.text = ptAtk +  "P";
				}
			}else if(objName == "Point_speed"){
				if(isParamMax(lvSpeed, maxSpeed)){
					mesh.text = "-";
				}else{
					mesh.text = ptSpeed +  "P";
				}
			}else if(objName == "Point_jump"){
				if(isParamMax(lvJump, maxJump)){
					mesh.text = "-";
				}else{
					mesh.text = ptJump +  "P";
				}
			}else if(objName == "Point_wire"){
				if(isParamMax(lvWire, maxWire)){
					mesh.text = "-";
				}else{
					mesh.text = ptWire +  "P";
				}
			}
			
			
		}
	}

	//パラメータを上昇させる
	//ボタンを押したときに
	//値１　＝　指定のパラメータのポイントを持っているか
	//値２　＝　指定のパラメータのポイント
	//更新する物　＝　指定のパラメータのレベル
	public void paramUp(int m_point,int m_pt,string m_key){

		//引数で送られて来た指定のパラメータのレベルの値
		int oldLv = PlayerPrefs.GetInt(m_key);

		//値１と、値２を比べて、＝か、＞＝ならば
		if(m_point >= m_pt){

			//SEを再生する
			se_up.Play();

			//ステータスの値を変更して
			PlayerPrefs.SetInt("point",point - m_pt);

			//指定したパラメータ
			PlayerPrefs.SetInt(m_key,oldLv +1);
			// Reloading the scene runs init again, so balance, levels, costs and labels are
			// rebuilt from the saved values. For example, 12 points and a cost of 10 leave 2
			// points and one level more.
			Application.LoadLevel("edit");
		}else{

			//SEを再生する
			se_ng.Play();
		}
	}

	//現在のレベルが最大レベル以上ならば真にする
	public bool isParamMax(int m_lv, int m_max){
		// Uses >=, so a level equal to its maximum counts as maxed; levels start at 1, so attack,
		// with a maximum of 3, can be bought twice.
		return (m_lv >= m_max);
	}
		
}
