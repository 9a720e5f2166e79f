/*
 * A trigger on a titan's body part that finds its owning titan by walking up parents to the first
 * object with ConTitan. When the player touches it, it subtracts damage from ConChara2's life,
 * with the amount chosen by the titan's name and the animation playing. Titan "70" also spawns
 * Block or BlockBile at this position when the part meets the ground, a wall or a Bile object
 * during its attacks.
 */
using UnityEngine;

public class TitanBodyAE : MonoBehaviour {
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
		if(c.gameObject.tag == "Player"){
			if(thisTitan.gameObject.name == "50"){
				if(thisTitan.animation.IsPlaying("roring")){
					playerDamege(30);
					if(!se_damage.isPlaying)
						se_damage.Play();
				}
			}else{
				if(thisTitan.animation.IsPlaying("headSliding")){
					
					if(thisTitan.gameObject.name == "70")
						playerDamege(100);
					else if(thisTitan.gameObject.name =="45")
						playerDamege(30);
					else
						playerDamege(50);
					if(!se_damage.isPlaying)
						se_damage.Play();
					// After a headSliding hit, this part is deactivated, so it stops receiving
					// trigger events.
					gameObject.active = false;
				}
				if(thisTitan.gameObject.name =="70" && thisTitan.animation.IsPlaying("hissatu")){
					playerDamege(150);
					if(!se_damage.isPlaying)
						se_damage.Play();
				}
					
			}
		}
			
		if(c.gameObject.name =="Ground" && thisTitan.gameObject.name == "70"){
			if(thisTitan.animation.IsPlaying("hissatu"))
				Instantiate(Resources.Load("Block",typeof(GameObject)),transform.position,Quaternion.identity);
		}
		else if(c.gameObject.name == "WallCube" && thisTitan.gameObject.name == "70" && thisTitan.animation.IsPlaying("headSliding"))
			Instantiate(Resources.Load("Block",typeof(GameObject)),transform.position,Quaternion.identity);
		else if(c.gameObject.tag =="Bile" && thisTitan.gameObject.name == "70" && thisTitan.animation.IsPlaying("headSliding"))
			Instantiate(Resources.Load("BlockBile",typeof(GameObject)),transform.position,Quaternion.identity);
	}

	
	/// <summary>
	/// Starts from this object itself and then climbs parents until a ConTitan component is found.
	/// </summary>
	public void serachThisTitan(){
		thisTitan = gameObject;
		while(thisTitan.GetComponent(typeof(ConTitan)) == null)
			thisTitan = thisTitan.transform.parent.gameObject;
	}
	/// <summary>
	/// Life never goes below zero. With life 20 and damage 30, life becomes 0.
	/// </summary>
	public void playerDamege(int m_dam){
		cc2Chash.life -= m_dam;
		if(cc2Chash.life <=0)
			cc2Chash.life = 0;
	}
}
