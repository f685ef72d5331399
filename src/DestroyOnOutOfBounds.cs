/*
 * Destroys its object once its position crosses any enabled bound; each of the four checks has its
 * own enable flag and threshold and is tested every frame.
 */
using UnityEngine;

public class DestroyOnOutOfBounds : MonoBehaviour
{

    public bool destroyOnXLessThan, destroyOnXGreaterThan, destroyOnYLessThan, destroyOnYGreaterThan;
    public float xLessThan, xGreaterThan, yLessThan, yGreaterThan;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each check returns after the first match, so Destroy is issued once per frame;
        // comparisons are strict, so a position exactly equal to a threshold survives.
        if(destroyOnXLessThan && transform.position.x < xLessThan) {
            Destroy(gameObject);
            return;
        }
        if(destroyOnXGreaterThan && transform.position.x > xGreaterThan) {
            Destroy(gameObject);
            return;
        }
        if(destroyOnYLessThan && transform.position.y  < yLessThan) {
            Destroy(gameObject);
            return;
        }
        if(destroyOnYGreaterThan && transform.position.y > yGreaterThan) {
            Destroy(gameObject);
            return;
        }
    }
}
