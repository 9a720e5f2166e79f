/*
 * Now and then enlarges the parent's BoxCollider, and turns the parent while a Bile-tagged
 * collider stays in this trigger. A coroutine counts down a random 5 to 30 one-second ticks. It
 * then sets the parent's box to 3000 on each axis for 10 seconds, returns it to 30 and draws a new
 * count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConTitanWark : MonoBehaviour {

	Transform parantPos;	//背中の座標

	//パーツ(背中)
	GameObject titan;
	int changeTime;

	public IEnumerator Start () {
		titan = transform.parent.gameObject;
		parantPos = titan.transform;

		
		// Integer Random.Range excludes its upper bound, so the count runs from 5 to 30.
		changeTime = Random.Range(5, 31);
		while (true) {

			changeTime--;

			if(changeTime <= 0){
				colChange(titan, 3000, 3000, 3000);
				yield return new WaitForSeconds(10);
				colChange(titan, 30, 30, 30);

				changeTime = Random.Range(5,31);
			}
			yield return new WaitForSeconds(1);
		}
	}

	public void Update () {}

	public void OnTriggerStay(Collider c){
		if(c.tag == "Bile"){
		// Turns the parent about Y at 20 degrees per second, scaled by frame time.
		parantPos.Rotate(new Vector3(0,20*Time.deltaTime,0));
		}
	}

	//コリジョンサイズチェンジ
	public void colChange(GameObject m_obj, float m_x,float m_y,float m_z){
		Vector3 size;
		//m_xを受けて、xのサイズをm_xにする
		size = ((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size;
		size.x = m_x;
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = size;

		size = ((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size;
		size.y = m_y;
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = size;
		
		size = ((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size;
		size.z = m_z;
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = size;
	}
}
