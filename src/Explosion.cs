/*
 * Explosion effect that, on spawn, plays its sound, flips at random and runs its animation at 0.5
 * to 1.5 speed. It also scatters eleven particles of random size and tint. DoDestroy removes the
 * object when called.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/explosion"), transform.position, 0.8f);
        GetComponent<SpriteRenderer>().flipX = Random.Range(0, 2) == 0 ? false : true;
        GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        // The bound is inclusive, so i runs 0 to 10 for eleven particles; integer Random.Range(1,
        // 4) excludes 4, so each particle is scaled by 1, 2 or 3.
        for(int i = 0; i <= 10 ; i++) {
            GameObject part = Instantiate(Resources.Load<GameObject>("Prefabs/Particle"), transform.position, Quaternion.identity);
            part.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 10, ForceMode2D.Impulse);
            part.transform.localScale = part.transform.localScale * Random.Range(1, 4);
            // The integer Range(0, 3) yields 0, 1 or 2, so white and the two enemy tints are
            // equally likely.
            int type = Random.Range(0, 3);
            if(type == 0) {
                part.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else if(type == 1) {
                part.GetComponent<SpriteRenderer>().color = ColorBank.enemyLight;
            } else {
                part.GetComponent<SpriteRenderer>().color = ColorBank.enemyDark;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DoDestroy() {
        Destroy(gameObject);
    }
}
