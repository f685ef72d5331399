/*
 * Counts hits on a block rather than damage. The first hit swaps in the cracked sprite and throws
 * four particles. The second throws eight and removes the block. Every hit plays the break sound.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour, IDamageable
{
    int health = 2;

    public Sprite brokenSprite;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TakeDamage(float damage)
    {
        // The damage argument is ignored: each call removes exactly one point, so a hit of any
        // strength counts once.
        health--;
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/break"), transform.position);
        if(health == 1) {
            GetComponent<SpriteRenderer>().sprite = brokenSprite;
            // The bound is inclusive, so i runs 0 to 3 and four particles spawn, each pushed by a
            // random impulse of up to 10.
            for(int i = 0; i <= 3 ; i++) {
                GameObject part = Instantiate(Resources.Load<GameObject>("Prefabs/Particle"), transform.position, Quaternion.identity);
                part.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 10, ForceMode2D.Impulse);
            }
        }
        else if(health <= 0) {
            // The bound is inclusive, so i runs 0 to 7 and eight particles spawn on the final
            // break.
            for(int i = 0; i <= 7 ; i++) {
                GameObject part = Instantiate(Resources.Load<GameObject>("Prefabs/Particle"), transform.position, Quaternion.identity);
                part.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 10, ForceMode2D.Impulse);
            }
            Destroy(gameObject);
        }
    }
}
