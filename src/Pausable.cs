/*
 * Slows its object while the player is swapping and restores it afterwards, catching each
 * transition by comparing player.swapping with isPaused every frame. On entry it scales
 * Rigidbody2D velocity and drag, and Animator speed, by Player.swapSlowMultiplier, and gravity by
 * the squared value. It then calls OnFocus on each IFocusReactor on the object. On exit it divides
 * the same values back and calls OnUnfocus. While paused, an object with a SpriteRenderer leaves a
 * fading afterimage every 0.3 seconds.
 */
using UnityEngine;

public class Pausable : MonoBehaviour
{
    public float currentSlowFactor = 1;

    Player player;

    public bool isPaused;

    float afterimageTimer;
    float afterimageGenRandomFactor;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        afterimageGenRandomFactor = Random.Range(0f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if(player.swapping) {
            if(!isPaused) {
                isPaused = true;
                currentSlowFactor = Player.swapSlowMultiplier;
                if(GetComponent<Rigidbody2D>()) {
                    GetComponent<Rigidbody2D>().velocity *= Player.swapSlowMultiplier;
                    // Gravity takes the squared factor because slowing time by m scales velocity
                    // by m and acceleration by m squared, so the path keeps its shape.
                    GetComponent<Rigidbody2D>().gravityScale *= Player.swapSlowMultiplierSquared;
                    GetComponent<Rigidbody2D>().drag *= Player.swapSlowMultiplier;
                }
                if(GetComponent<Animator>()) {
                    GetComponent<Animator>().speed *= Player.swapSlowMultiplier;
                }
                Component[] comps = GetComponents(typeof(IFocusReactor));
                foreach(IFocusReactor comp in comps) {
                    comp.OnFocus();
                }

                // A random phase per object, from 0 to 0.3 seconds, spreads the first afterimages
                // of many objects over different frames.
                afterimageTimer = 0.3f * afterimageGenRandomFactor;
            }

            if(GetComponent<SpriteRenderer>()) {
                afterimageTimer -= Time.deltaTime;
                if(afterimageTimer < 0) {
                    // Adding rather than resetting keeps the 0.3-second cadence even when a frame
                    // overshoots.
                    afterimageTimer += 0.3f;
                    GameObject afterimage = new GameObject("Afterimage");
                    afterimage.transform.position = transform.position;
                    afterimage.AddComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                    afterimage.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
                    afterimage.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
                    afterimage.GetComponent<SpriteRenderer>().flipY = GetComponent<SpriteRenderer>().flipY;
                    afterimage.GetComponent<SpriteRenderer>().sortingLayerID = GetComponent<SpriteRenderer>().sortingLayerID;
                    // The copy is drawn one order behind the original; PausableAfterimage fades it
                    // out and removes it.
                    afterimage.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder - 1;
                    afterimage.AddComponent<PausableAfterimage>().initialColor = GetComponent<SpriteRenderer>().color;
                    afterimage.transform.rotation = transform.rotation;
                    afterimage.transform.localScale = transform.localScale;
                }
            }
        } else if (isPaused) {
            isPaused = false;
            currentSlowFactor = 1;
            if(GetComponent<Rigidbody2D>()) {
                // Dividing undoes the entry scaling, so any value set while paused is also scaled
                // up by the inverse of the multiplier.
                GetComponent<Rigidbody2D>().velocity /= Player.swapSlowMultiplier;
                GetComponent<Rigidbody2D>().gravityScale /= Player.swapSlowMultiplierSquared;
                GetComponent<Rigidbody2D>().drag /= Player.swapSlowMultiplier;
            }
            if(GetComponent<Animator>()) {
                GetComponent<Animator>().speed /= Player.swapSlowMultiplier;
            }
            Component[] comps = GetComponents(typeof(IFocusReactor));
            foreach(IFocusReactor comp in comps) {
                comp.OnUnfocus();
            }
        }
    }
}
