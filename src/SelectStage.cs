/*
 * Polls touches every 0.05 s in menu scenes and raycasts from the touch point against layer 8
 * only, acting on the name of the object hit. In the title scene, "Start" shows the logo and loads
 * selectLv after 2 s, and "Exit" quits. Elsewhere, the lv buttons switch between the two selection
 * scenes, and any other hit loads the scene named after that object. In non-title scenes, locked
 * stages are hidden and a sound plays before input is accepted.
 */
using UnityEngine;
using System.Collections;

public class SelectStage : MonoBehaviour {
	/// <summary>
	/// Allows one real raycast per touch; it is reset only when every finger is lifted.
	/// </summary>
	private bool oneTopFlg = false;
	private Ray ray;
	private RaycastHit hit;
	private Vector3 touchPos;
	public AudioSource se_select; 
	public AudioSource se_sa; 
	private GameObject[] stage;
	IEnumerator Start () {
		GameObject title = null;
		if(Application.loadedLevelName!="title")
			invisibleStage();
		touchPos = new Vector3(0,0,0);
		if(Application.loadedLevelName!="title"){
			yield return new WaitForSeconds(0.1f);
			se_sa.Play();
			yield return new WaitForSeconds(1);
		}else{
			title = GameObject.Find("Title");
		}
		while(true){
			if(Input.touchCount == 0)
				oneTopFlg = false;
			if(Input.touchCount >= 1 && !oneTopFlg){	//現在のtouchなのか前のフレームのtouchかの認識が出来なく無限にRayが発射される
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				oneTopFlg = true;
			}
			else			
				ray = Camera.main.ScreenPointToRay(touchPos);

			var layerMask = 1 << 8;	//8層しか判定しないように
			if(Physics.Raycast(ray,out hit,100,layerMask)){
				if(Application.loadedLevelName=="title"){
					if(hit.transform.gameObject.name=="Start"){
						title.active = false;
						Instantiate(Resources.Load("logo",typeof(GameObject)));
						se_select.Play();
						yield return new WaitForSeconds(2);
						Application.LoadLevel("selectLv");
					}else if(hit.transform.gameObject.name=="Exit")
						Application.Quit();
				}else if(hit.transform.gameObject.name=="GUI_lv2")
					Application.LoadLevel("selectLv2");
				else if(hit.transform.gameObject.name=="GUI_lv1")
					Application.LoadLevel("selectLv");
				else
					changeScene(hit.transform.gameObject.name);
				
			}

			yield return new WaitForSeconds(0.05f);
		}

	}
	
	/// <summary>
	/// On Android, the back key (reported as Escape) quits.
	/// </summary>
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Escape))
				Application.Quit();
		}
	}

	public void changeScene(string m_name){
		se_select.Play();
		Application.LoadLevel(m_name);
	}
	/// <summary>
	/// The unlocked level is the cleared count plus 1, and Bile-tagged objects are deactivated
	/// along with their children when their numeric name is higher. With 3 cleared, "5" is hidden
	/// and "4" stays. Each such name must parse as an integer, or int.Parse throws. GUI_lv2 appears
	/// only once 24 stages are cleared.
	/// </summary>
	public void invisibleStage(){
		int lv = PlayerPrefs.GetInt("clearStage",0)+1;
		stage = GameObject.FindGameObjectsWithTag("Bile");
		foreach (GameObject obj in stage)
			if(lv<int.Parse(obj.name))
				obj.SetActiveRecursively(false);	//子の有効もする
		if(lv<25)
			GameObject.Find("GUI_lv2").active = false;
	}
}
