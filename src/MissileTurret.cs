/*
 * Turret that, while the player is in attack range, launches a missile every fireRate seconds,
 * scaled by its Pausable slow factor.
 */
using UnityEngine;

public class MissileTurret : Enemy
{
    private float shotTimer;
    public float fireRate;
    private Pausable pausable;

    private void Start()
    {
        maxHealth = 20f;
        base.Start();
        pausable = GetComponent<Pausable>();
    }

    private void Update()
    {
        GetComponent<SpriteRenderer>().flipX = player.transform.position.x > transform.position.x;

        if (PlayerIsInAttackRange())
        {
            shotTimer -= Time.deltaTime * pausable.currentSlowFactor;
            if(shotTimer < 0)
            {
                shotTimer += fireRate;
                GameObject missile = Instantiate(Resources.Load("Prefabs/Missile"), transform.position + new Vector3(0, 0.7f), Quaternion.identity) as GameObject;
                missile.transform.rotation = Quaternion.Euler(0, 0, 90f);
                missile.GetComponent<Missile>().source = gameObject;
            }
        }
        else
        {
            // Out of range the timer is reset, so the first shot comes two scaled seconds after
            // the player enters range.
            shotTimer = 2f;
        }
    }
}
