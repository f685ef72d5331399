/*
 * Removes its object after a lifetime drawn at random between minSeconds and maxSeconds in Start.
 * If a Pausable sits on the same object, the countdown is scaled by Player.currentSlowMultiplier.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float minSeconds, maxSeconds;
    float lifetime;
    Pausable pausable;

    // Start is called before the first frame update
    void Start()
    {
        lifetime = Random.Range(minSeconds, maxSeconds);
        if(GetComponent<Pausable>()){
            pausable = GetComponent<Pausable>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(pausable) {
            lifetime -= Time.deltaTime * Player.currentSlowMultiplier;
        } else {
            lifetime -= Time.deltaTime;
        }

        if(lifetime <= 0) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Has an effect only if called before Start, because lifetime is drawn once there.
    /// </summary>
    public void SetMinMaxSecs(float min, float max) {
        minSeconds = min;
        maxSeconds = max;
    }
}
