/*
 * Fades a copied sprite over half a second by scaling initialColor's alpha with the remaining
 * lifespan. It removes the copy once the lifespan runs out or the player stops swapping.
 */
using UnityEngine;

public class PausableAfterimage : MonoBehaviour
{
    Player player;
    float lifespan;
    float maxLifespan = 0.5f;

    public Color initialColor;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        lifespan = maxLifespan;
    }

    // Update is called once per frame
    void Update()
    {
        if(!player.swapping) {
            Destroy(gameObject);
        } else {
            lifespan -= Time.deltaTime;
            if(lifespan < 0) {
                Destroy(gameObject);
            } else {
                // Alpha falls linearly; with 0.25 seconds left it is half of initialColor's alpha.
                GetComponent<SpriteRenderer>().color = new Color(initialColor.r, initialColor.g, initialColor.b, initialColor.a * (lifespan/maxLifespan));
            }
        }
    }
}
