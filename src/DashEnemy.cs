/*
 * Drives an enemy that walks toward the player while in attack range and, once within 2 units and
 * off cooldown, starts an Attack animation. Dash, EndDash and DisableHitbox, which nothing here
 * calls, apply the impulse, end the dash and switch the damaging hitbox off.
 */
using UnityEngine;

public class DashEnemy : Enemy
{
    private float dashDelayMax = 5;
    private float speed = 40, dashSpeed = 30;
    private float dashDelay;
    private bool facingRight, isDashing;
    private Animator animator;
    private Rigidbody2D rb2d;
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D hitbox;
    private AudioSource audioSource;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();

        hitbox = transform.Find("Hitbox").GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        maxHealth = 50;
        attackRange = 5;
        healthbarVerticalOffset = 1;

        base.Start();

        // The hitbox stays off until Dash enables it.
        hitbox.enabled = false;
    }

    private void Update()
    {
        base.Update();

        // The cooldown counts down only while positive, scaled by the player's slow multiplier,
        // and may end slightly below zero, which the <= 0 check accepts.
        if (dashDelay > 0) dashDelay -= Time.deltaTime * Player.currentSlowMultiplier;
    }

    private void FixedUpdate()
    {
       if (PlayerIsInAttackRange())
        {
            animator.SetBool("Moving", true);

            if (!isDashing)
            {
                facingRight = player.transform.position.x > transform.position.x;
                spriteRenderer.flipX = facingRight;

                // A squared distance below 4 means closer than 2 units, with no square root
                // needed.
                if (dashDelay <= 0 && Vector2.SqrMagnitude(player.transform.position - transform.position) < 4)
                {
                    dashDelay = dashDelayMax;
                    animator.SetTrigger("Attack");
                    // isDashing stays true until EndDash runs, which freezes facing and walking
                    // meanwhile.
                    isDashing = true;

                    audioSource.Stop();
                    AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/steam"), transform.position, 0.5f);
                }
                else
                {
                    // The walking force scales with the squared slow multiplier, while the dash
                    // impulse uses the plain one.
                    rb2d.AddForce(new Vector2(facingRight ? speed : -speed, 0) * Player.currentSlowMultiplierSquared, ForceMode2D.Force);

                    if (!audioSource.isPlaying) audioSource.Play();
                }
            }
        }
        else
        {
            animator.SetBool("Moving", false);

            audioSource.Stop();
        }
    }

    public void Dash()
    {
        // For example, with the player on the left the impulse is -30 on x, times the slow
        // multiplier.
        rb2d.AddForce(new Vector2(facingRight ? dashSpeed : -dashSpeed, 0) * Player.currentSlowMultiplier, ForceMode2D.Impulse);
        hitbox.enabled = true;

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/dash"), transform.position);
    }

    public void EndDash()
    {
        isDashing = false;
    }

    public void DisableHitbox()
    {
        hitbox.enabled = false;
    }
}
