/*
 * A titan foot trigger that acts only while "humituke" is playing. Touching the player subtracts
 * 60 for titan "70", 40 for "45" and 10 otherwise, with life clamped at zero.
 */
using UnityEngine;

public class TitanfootAE : MonoBehaviour {
	private GameObject thisTitan;
	private ConChara2 cc2Chash;
	public AudioSource se_damage; 
	void Start () {
		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		serachThisTitan();
	}
	
	void Update () {
		
	}
	public void OnTriggerEnter(Collider c){
		if(c.gameObject.tag == "Player" && thisTitan.animation.IsPlaying("humituke")){
			if(thisTitan.gameObject.name == "70"){
				playerDamege(60);
				}
			else if(thisTitan.name =="45")
				playerDamege(40);
			else
				playerDamege(10);
			if(!se_damage.isPlaying)
				se_damage.Play();
		}
		// For titan "70", a stomp on "Ground" spawns a Block at the foot.
		if(c.gameObject.name == "Ground" && thisTitan.gameObject.name == "70" && thisTitan.animation.IsPlaying("humituke"))
			Instantiate(Resources.Load("Block",typeof(GameObject)),transform.position,Quaternion.identity);
	}
	/// <summary>
	/// Climbs from this object to the first ancestor holding ConTitan.
	/// </summary>
	public void serachThisTitan(){
		thisTitan = gameObject;
		while(thisTitan.GetComponent(typeof(ConTitan)) == null)
			thisTitan = thisTitan.transform.parent.gameObject;
	}
	public void playerDamege(int m_dam){
		cc2Chash.life -= m_dam;
		if(cc2Chash.life <=0)
			cc2Chash.life = 0;
	}
}
