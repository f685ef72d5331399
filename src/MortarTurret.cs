/*
 * Turret that lobs bombs toward the player on the same range-gated, reset-on-exit timer as the
 * missile turret, with a randomized launch impulse.
 */
using UnityEngine;

public class MortarTurret : Enemy
{
    private float shotTimer;
    public float fireRate;
    public float firePower;
    private Pausable pausable;

    private void Start()
    {
        maxHealth = 15f;
        base.Start();
        pausable = GetComponent<Pausable>();
    }

    private void Update()
    {
        GetComponent<SpriteRenderer>().flipX = player.transform.position.x > transform.position.x;

        if (PlayerIsInAttackRange())
        {
            shotTimer -= Time.deltaTime * pausable.currentSlowFactor;
            if (shotTimer < 0)
            {
                shotTimer += fireRate;
                GameObject bomb = Instantiate(Resources.Load("Prefabs/Bomb"), transform.position + new Vector3(0, 0.7f), Quaternion.identity) as GameObject;
                // Horizontal impulse is 3..5 toward the player's side; vertical is
                // firePower..1.2*firePower, e.g. 10..12 for a firePower of 10.
                bomb.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(3f, 5f) * ((player.transform.position.x > transform.position.x) ? 1 : -1),
                    UnityEngine.Random.Range(firePower, firePower * 1.2f)), ForceMode2D.Impulse);
                bomb.GetComponent<Projectile>().source = gameObject;
            }
        }
        else
        {
            // Resetting to 2 delays the first bomb by two scaled seconds after the player enters
            // range.
            shotTimer = 2f;
        }
    }
}
