/*
 * A player attack hitbox. Start sizes the BoxCollider by the stored attack level. When a TitanBody
 * collider enters the trigger, it plays the slash sound, finds the ConTitan above it in the
 * hierarchy and slows it down.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public class ConPlayerAttack : MonoBehaviour
{
    private ConTitan CTcash;
    public AudioSource se_zangeki1;
    private int lvAtk;

    public ConPlayerAttack()
    {
        lvAtk = 1;
    }

    public virtual void Start()
    {
        // Level 3 and up gives a 0.5×0.4×1.2 box, level 2 gives 0.4×0.3×1.1, and any other level
        // gives 0.3×0.2×1.
        lvAtk = PlayerPrefs.GetInt("lvAtk", 1);
        if (lvAtk > 2)
        {
            colChange(0.5f, 0.4f, 1.2f);
        }
        else
        {
            if (lvAtk > 1)
            {
                colChange(0.4f, 0.3f, 1.1f);
            }
            else
            {
                colChange(0.3f, 0.2f, 1f);
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider c)
    {
        if (c.tag == "TitanBody")
        {
            if (!se_zangeki1.isPlaying)
            {
                se_zangeki1.Play();
            }
            serachConTitan(c.gameObject);
            // Each hit lowers speed by 1 while it is above 1, and turn speed by 0.02 while it is
            // above 0.02. Animation speed drops by 0.1 while above 0.3, so 0.35 becomes 0.25, and
            // conAnimeSpeed then applies it.
            if (CTcash.speed > 1)
            {
                CTcash.speed = CTcash.speed - 1;
            }
            if (!(CTcash.rotSpeed <= 0.02f))
            {
                CTcash.rotSpeed = CTcash.rotSpeed - 0.02f;
            }
            if (!(CTcash.animeSpeed <= 0.3f))
            {
                CTcash.animeSpeed = CTcash.animeSpeed - 0.1f;
                CTcash.conAnimeSpeed();
            }
        }
    }

    public virtual void serachConTitan(GameObject m_obj)
    {
        GameObject o = m_obj;
        // Climbs parent transforms until an object with a ConTitan component is found.
        for (; o.GetComponent(typeof(ConTitan)) == null; o = o.transform.parent.gameObject)
        {
        }
        CTcash = (ConTitan)o.GetComponent(typeof(ConTitan));
    }

    public virtual void colChange(float m_x, float m_y, float m_z)
    {
        Vector3 size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
        size.x = m_x;
        ((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;
        size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
        size.y = m_y;
        ((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;
        size = ((BoxCollider)GetComponent(typeof(BoxCollider))).size;
        size.z = m_z;
        ((BoxCollider)GetComponent(typeof(BoxCollider))).size = size;
    }

    public virtual void Main()
    {
    }
}
