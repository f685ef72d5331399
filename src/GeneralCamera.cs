/*
 * Follows the player with a smoothed, optionally clamped camera snapped to a 1/50 grid, adds a
 * decaying shake, and scrolls four background layers at different parallax rates. During a swap it
 * frames the midpoint between the player and the selected swappable and routes its AudioSource
 * through the serialized mixer group. Start needs objects named Player, BGBHolder, BGMHolder,
 * BGFHolder and BGWHolder to exist. Shake sets the timers that LateUpdate counts down.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GeneralCamera : MonoBehaviour
{

    Transform target;
    Vector3 targetLocation;
    Player player;
    Vector3 softPosition;

    public bool lockX, lockY;
    public float minX, maxX, minY, maxY;

    float shakeMaxTimer = 0, shakeTimer = 0, shakeMaxOffset;

    Transform bgb, bgm, bgf, bgw;

    AudioSource audioSource;
    [SerializeField] AudioMixerGroup audioMixerGroup;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        target = player.transform;
        targetLocation = target.transform.position;
        softPosition = transform.position;

        audioSource = GetComponent<AudioSource>();

        bgb = GameObject.Find("BGBHolder").transform;
        bgm = GameObject.Find("BGMHolder").transform;
        bgf = GameObject.Find("BGFHolder").transform;
        bgw = GameObject.Find("BGWHolder").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if(player.swapping) {
            audioSource.outputAudioMixerGroup = audioMixerGroup;
        } else {
            audioSource.outputAudioMixerGroup = null;
        }
    }

    void LateUpdate() {
        if(player.swapping) {
            // With no swappable selected, this falls back to the player's own position, without
            // the 1.5 upward offset used outside a swap.
            targetLocation = (target.position + (player.selectedSwappable ? player.selectedSwappable.transform.position : target.position))/2;
        } else {
            targetLocation = target.position + new Vector3(0, 1.5f, 0);
        }

        Vector2 shakeOffset = Vector2.zero;
        if(shakeTimer > 0) {
            // Magnitude fades linearly with the time left, is jittered to 50–100%, and is then
            // rotated to a random direction; for example Shake(0.2, 0.3) gives at most 0.1 at its
            // halfway point.
            shakeOffset = Vector2.right * (shakeTimer/shakeMaxTimer) * shakeMaxOffset * Random.Range(0.5f, 1);
            shakeOffset = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * shakeOffset;
            shakeTimer -= Time.deltaTime;
        }

        // Each frame closes a share of the gap that grows with distance: 5 units away doubles the
        // rate. The shake is added into softPosition itself, so it carries into later frames of
        // the smoothed position.
        softPosition += (targetLocation - softPosition) * Time.deltaTime * 10 * ((Vector2.Distance(targetLocation, softPosition) / 5) + 1) + (Vector3)shakeOffset;

        // Clamping runs after smoothing and shake, so neither can leave the camera past a locked
        // bound.
        if(lockX) {
            if(softPosition.x > maxX) {
                softPosition = new Vector3(maxX, softPosition.y, softPosition.z);
            } else if(softPosition.x < minX) {
                softPosition = new Vector3(minX, softPosition.y, softPosition.z);
            }
        }

        if(lockY) {
            if(softPosition.y > maxY) {
                softPosition = new Vector3(softPosition.x, maxY, softPosition.z);
            } else if(softPosition.y < minY) {
                softPosition = new Vector3(softPosition.x, minY, softPosition.z);
            }
        }

        // Snaps to a 1/50-unit grid, for example 3.237 becomes 3.24; z is always forced to -1.
        transform.position = new Vector3(Mathf.RoundToInt(softPosition.x * 50) / 50f, Mathf.RoundToInt(softPosition.y * 50) / 50f, -1);


        // The layer follows at 0.4 of camera x and is then stepped by 2 until it lies less than 2
        // from the camera, which wraps a repeating background; for example camera x 10 starts at 4
        // and steps to 10.
        float posx = transform.position.x * 0.4f;
        while(transform.position.x - posx >= 2) {
            posx += 2;
        }
        while(transform.position.x - posx <= -2) {
            posx -= 2;
        }
        bgf.position = new Vector3(posx, transform.position.y * 0.4f, 0);

        // The other layers repeat this wrap with step 3 at factor 0.6, step 4 at 0.8 and step 8 at
        // 0.95; a factor nearer 1 moves the layer more with the camera, and each has a larger
        // vertical offset.
        float posx2 = transform.position.x * 0.6f;
        while(transform.position.x - posx2 >= 3) {
            posx2 += 3;
        }
        while(transform.position.x - posx2 <= -3) {
            posx2 -= 3;
        }
        bgm.position = new Vector3(posx2, transform.position.y * 0.6f + 1, 0);

        float posx3 = transform.position.x * 0.8f;
        while(transform.position.x - posx3 >= 4) {
            posx3 += 4;
        }
        while(transform.position.x - posx3 <= -4) {
            posx3 -= 4;
        }
        bgb.position = new Vector3(posx3, transform.position.y * 0.8f + 2, 0);


        float posx4 = transform.position.x * 0.95f;
        while(transform.position.x - posx4 >= 8) {
            posx4 += 8;
        }
        while(transform.position.x - posx4 <= -8) {
            posx4 -= 8;
        }
        bgw.position = new Vector3(posx4, transform.position.y * 0.95f + 3, 0);
    }

    /// <summary>
    /// Replaces any running shake instead of adding to it; a duration of 0 produces no shake
    /// because the timer is never above zero.
    /// </summary>
    public void Shake(float maxOffset, float duration) {
        shakeMaxTimer = duration;
        shakeTimer = duration;
        shakeMaxOffset = maxOffset;
    }
}
