using UnityEngine;

public class Projectile : Hitbox
{
    #region Variables
    public int pierceAmount = 1;
    private bool hasLeftSource = false;
    #endregion

    #region Unity Callbacks
    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Cancel if collided with source before leaving
        if (collision.gameObject == source && !hasLeftSource) return;

        // Used to determine destruction
        bool damagedSomething = false;

        // Check for component
        var components = collision.gameObject.GetComponents(typeof(IDamageable));
        foreach (IDamageable damageable in components)
        {
            // Damage entity
            damageable.TakeDamage(damage);
            damagedSomething = true;

            Camera.main.GetComponent<GeneralCamera>().Shake(shakeOnDamage, 0.3f);
        }

        // Spawn particles if damaged an entity
        if (damagedSomething)
        {
            pierceAmount--;

            Instantiate(Resources.Load<GameObject>("Prefabs/Hit"), transform.position, Quaternion.identity);
            for (int i = 0; i <= 3; i++)
            {
                Instantiate(Resources.Load<GameObject>("Prefabs/Particle"), transform.position, Quaternion.identity).GetComponent<Rigidbody2D>()
                    .AddForce(UnityEngine.Random.insideUnitCircle * 10, ForceMode2D.Impulse);
            }

            // Piercing
            if (pierceAmount == 0)
            {
                DoOnDestroy();
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == source) hasLeftSource = true;
    }
    #endregion

    #region Other Methods
    protected virtual void DoOnDestroy() { }
    #endregion
}
