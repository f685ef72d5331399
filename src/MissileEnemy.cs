/*
 * Enemy that faces the player and, on a scaled cooldown, triggers a Fire animation; Fire spawns a
 * missile pointing up and Flip applies the facing last computed in Update.
 */
using UnityEngine;

public class MissileEnemy : Enemy
{
    private float shotTimer;
    private float fireRate = 3f;
    private bool facingRight;
    private Animator animator;

    private void Start()
    {
        maxHealth = 30f;
        attackRange = 4f;
        healthbarVerticalOffset = 0.5f;
        base.Start();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        base.Update();
        facingRight = player.transform.position.x > transform.position.x;
        animator.SetBool("FacingRight", facingRight);
        if(shotTimer > 0)
        {
            shotTimer -= Time.deltaTime * Player.currentSlowMultiplier;
        }
        if (PlayerIsInAttackRange() && shotTimer <= 0)
        {
            // Adding rather than resetting carries overshoot over: a timer at -0.02 becomes 2.98.
            shotTimer += fireRate;
            animator.SetTrigger("Fire");
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/steam"), transform.position, 0.5f);
        }
    }

    public void Fire()
    {
        GameObject missile = Instantiate(Resources.Load("Prefabs/Missile"), transform.position, Quaternion.identity) as GameObject;
        // A 90-degree rotation points transform.right up, so the missile climbs until it starts
        // homing.
        missile.transform.rotation = Quaternion.Euler(0, 0, 90f);
        missile.GetComponent<Missile>().source = gameObject;
    }

    public void Flip()
    {
        GetComponent<SpriteRenderer>().flipX = facingRight;
    }
}
