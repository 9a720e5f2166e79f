/*
 * A titan head trigger that damages the player on contact during a bite animation: "uepaku" on
 * titan "50" takes 100, and "maepaku" on any other takes 50. Life is clamped at zero, and the eat
 * sound plays unless it is already playing.
 */
using UnityEngine;

public class TitanHeadAE : MonoBehaviour {
	private GameObject thisTitan;
	public AudioSource se_eat; 
	private ConChara2 cc2Chash;
	void Start () {
		cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		serachThisTitan();
	}
	
	void Update () {
		
	}

	public void OnTriggerEnter(Collider c){
		if(c.gameObject.tag == "Player"){
			if(thisTitan.gameObject.name == "50"){
				if(thisTitan.animation.IsPlaying("uepaku")){
					playerDamege(100);
					if(!se_eat.isPlaying)
						se_eat.Play();
				}
			}else
				if(thisTitan.animation.IsPlaying("maepaku")){
					playerDamege(50);
					if(!se_eat.isPlaying)
						se_eat.Play();
				}
		}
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
