/*
 * Base enemy that finds the player by name and keeps a health value. It draws a screen-space
 * health bar parented under the EnemyHealthBars object. Range checks compare squared 2D distances
 * against squared ranges, which avoids a square root. TakeDamage removes the enemy and its bar at
 * zero health and spawns three explosions nearby.
 */
using UnityEngine;

public class Enemy : MonoBehaviour, IDamageable
{
    protected float maxHealth;
    protected float health;

    protected GameObject player;

    public float detectRange, attackRange;

    GameObject healthBar;
    RectTransform healthBarRect;
    public float healthbarVerticalOffset;

    // Start is called before the first frame update
    public void Start()
    {
        player = GameObject.Find("Player");
        health = maxHealth;
        // The bar is created under a separate parent, not under the enemy, so it does not follow
        // the enemy's transform and must be positioned and destroyed by hand.
        healthBar = Instantiate(Resources.Load<GameObject>("Prefabs/EnemyHealthBar"), GameObject.Find("EnemyHealthBars").transform);
        healthBarRect = healthBar.transform.Find("Bar").GetComponent<RectTransform>();
    }

    // Update is called once per frame
    public void Update()
    {
        // Health starts equal to maxHealth, so this branch holds, and the bar shows, on every
        // frame until the enemy is destroyed.
        if(health <= maxHealth) {
            healthBar.SetActive(true);
            // A viewport point (0 to 1) is scaled to 640x360 and offset by half to give a position
            // relative to the canvas centre; for example viewport (0.5, 0.75) becomes (0, 90).
            healthBar.GetComponent<RectTransform>().anchoredPosition = (Vector2)Camera.main.WorldToViewportPoint(transform.position + new Vector3(0, healthbarVerticalOffset, 0)) *new Vector2(640, 360) - new Vector2(640, 360)/2;
            // Bar width is the health fraction times 40, so half health gives a bar 20 wide and 3
            // high.
            healthBarRect.sizeDelta = new Vector2(health/maxHealth * 40, 3);
        } else {
            healthBar.SetActive(false);
        }
    }

    public bool PlayerIsInDetectRange() {
        return (((Vector2)player.transform.position - (Vector2)transform.position).sqrMagnitude <= detectRange * detectRange);
    }

    public bool PlayerIsInAttackRange() {
        return (((Vector2)player.transform.position - (Vector2)transform.position).sqrMagnitude <= attackRange * attackRange);
    }

    public void TakeDamage(float damage) {
        health -= damage;
        if(health <= 0) {
            // The bar is not a child of the enemy, so it needs its own Destroy; transform.position
            // stays readable below because Unity destroys objects at the end of the frame.
            Destroy(healthBar);
            Destroy(this.gameObject);
            for(int i = 0; i < 3; i++) {
                Instantiate(Resources.Load<GameObject>("Prefabs/Explosion"), transform.position + (Vector3)Random.insideUnitCircle, Quaternion.identity);
            }
        }
    }
}
