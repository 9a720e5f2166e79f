/*
 * Flings itself with a random local force of 300–2999 per axis, since the int Random.Range
 * excludes 3000. It deals 10 damage on player collision only during its first 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class WallPiece : MonoBehaviour {
	public AudioSource se_damage;
	private ConChara2 cc2Chash;
	private bool damageOn = true;
	void Awake () {
	}
	IEnumerator Start () {
		rigidbody.AddRelativeForce(Random.Range(300,3000),Random.Range(300,3000),Random.Range(300,3000));
		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		yield return new WaitForSeconds(0.5f);
		damageOn = false;
	}
	
	void Update () {

	}
	public void OnCollisionEnter(Collision c){
		if(c.gameObject.tag =="Player" && damageOn){
			se_damage.Play();
			playerDamege(10);
		}
	}
	public void playerDamege(int m_dam){
		cc2Chash.life -= m_dam;
		if(cc2Chash.life <=0)
			cc2Chash.life = 0;
	}
}
