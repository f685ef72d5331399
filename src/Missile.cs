/*
 * Homing projectile: for its first half second it keeps its spawn rotation, then turns each frame
 * to face the object named Player, while FixedUpdate keeps pushing it along its facing. Touching
 * Terrain spawns an explosion and destroys it.
 */
using UnityEngine;

public class Missile : Projectile
{
    private float timeToActivate = 0.5f;
    private Rigidbody2D playerRb2d;
    private Rigidbody2D rb2d;

    private void Start()
    {
        playerRb2d = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (timeToActivate > 0)
        {
            // The countdown is scaled by Player.currentSlowMultiplier, so slowdown also delays the
            // start of homing.
            timeToActivate -= Time.deltaTime * Player.currentSlowMultiplier;
        }
        else
        {
         
            Vector3 diff = playerRb2d.position;
            diff.z = 0f;
            Vector3 current = rb2d.position;
            diff.x -= current.x;
            diff.y -= current.y;

            float z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, z));
        }
    }

    private void FixedUpdate()
    {
        // Thrust along transform.right; with a multiplier of 1 and a 0.02 fixed step this is 40
        // units of force per step.
        rb2d.AddForce(transform.right * 2000f * Player.currentSlowMultiplierSquared * Time.fixedDeltaTime);
    }

    protected override void DoOnDestroy()
    {
        Instantiate(Resources.Load<GameObject>("Prefabs/Explosion"), transform.position, Quaternion.identity);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if(collision.gameObject.CompareTag("Terrain"))
        {
            DoOnDestroy();
            Destroy(gameObject);
        }
    }
}
