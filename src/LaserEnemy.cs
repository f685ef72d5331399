/*
 * Enemy that points an aim indicator at the player and, once the player is in attack range and the
 * cooldown has run out, locks a firing angle and triggers an Attack animation. Aiming then stays
 * frozen until ResetAim turns it back on, and Fire lays twenty beam objects along the locked
 * angle.
 */
using UnityEngine;

public class LaserEnemy : Enemy
{
    private Animator animator;
    private float laserDelayMax = 5f;
    private float laserDelay;
    private Rigidbody2D rb2d;
    private float angleToPlayer;
    private float angleToFire;
    private float mAngle = 15f;
    private bool isFiring;
    private bool aiming = true;
    private GameObject aim;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        // Assigned before base.Start() so the inherited start-up runs with these values rather
        // than the defaults.
        maxHealth = 25f;
        detectRange = 5f;
        attackRange = 4f;
        healthbarVerticalOffset = 1f;
        base.Start();
        aim = transform.Find("Aim").gameObject;
    }

    private void Update()
    {
        base.Update();
        if (laserDelay > 0)
        {
            // The cooldown is scaled by the static Player.currentSlowMultiplier, so slowdown
            // stretches the wait between shots.
            laserDelay -= Time.deltaTime * Player.currentSlowMultiplier;
        }
        if (PlayerIsInDetectRange())
        {
            if (aiming)
            {
                // Unsigned angle in 0..180 from the right axis, so a player straight above and one
                // straight below both give 90.
                angleToPlayer = Vector2.Angle(Vector2.right, player.transform.position - transform.position);            //angle b/w facing and player
            }
            // Within 15 degrees of vertical (75..105) the direction is 0; below 75 it is 1, above
            // 105 it is -1. Example: a player at 45 degrees gives 1.
            if (aiming && angleToPlayer < 90 - mAngle)                //laser turns
            {
                animator.SetInteger("Direction", 1);
            }
            else if (aiming && angleToPlayer < 90 + mAngle)
            {
                animator.SetInteger("Direction", 0);
            }
            else if (aiming)
            {
                animator.SetInteger("Direction", -1);
            }

            if (aiming)
            {
                Vector3 diff = player.transform.position;
                diff.z = 0f;
                Vector3 current = transform.position;
                diff.x -= current.x;
                diff.y -= current.y;

                float z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

                aim.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, z));

                if (PlayerIsInAttackRange())
                {
                    aim.GetComponent<SpriteRenderer>().color = new Color(1f, 150f / 255f, 0f, 1f);
                    if (laserDelay <= 0)
                    {
                        laserDelay = laserDelayMax;
                        animator.SetTrigger("Attack");
                        // Locked here and read by Fire, so the beams go where the player was when
                        // the attack began.
                        angleToFire = Vector2.SignedAngle(Vector2.right, player.transform.position - transform.position);
                        aiming = false;
                        isFiring = true;
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/steam"), transform.position, 0.5f);

                    }
                }
                else
                {
                    aim.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }

        }
        else
        {
            if (aiming)
            {
                // Out of detect range the indicator is made fully transparent.
                aim.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0);
            }
        }
    }

    public void Fire()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/laser"), transform.position, 0.3f);
        for (int i = 0; i < 20; i++)
        {
            GameObject beam = Instantiate(Resources.Load<GameObject>("Prefabs/LaserBeam"));
            beam.transform.position = transform.position;
            beam.GetComponent<LaserBeam>().angle = angleToFire;
            // Beam i is moved by the vector (1.6*i + 1.1, 0) rotated by angleToFire: length 1.1
            // for the first, 31.5 for the twentieth.
            beam.transform.Translate(Quaternion.AngleAxis(angleToFire, Vector3.forward) * new Vector2(1.6f * i + 1.1f, 0));
            beam.GetComponent<Hitbox>().source = gameObject;

        }
    }

    public void ResetAim()
    {
        aiming = true;
        isFiring = false;
    }



}
