/*
 * Trigger that damages every IDamageable component on an object entering it, skipping its own
 * source object. For each hit it shakes the main camera for 0.3 seconds and spawns a hit effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    public GameObject source;
    public bool continuous = true;
    public float damage;
    public float shakeOnDamage;

    /// <summary>
    /// Records damaged components. With continuous off, each is hit only once over this hitbox's
    /// life; with continuous on, every entry damages again and the list keeps growing.
    /// </summary>
    List<IDamageable> damageablesHit = new List<IDamageable>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject == source) {
            return;
        }
        Component[] comps = collision.gameObject.GetComponents(typeof(IDamageable));
        foreach(IDamageable comp in comps) {
            if(continuous || !damageablesHit.Contains(comp)) {
                damageablesHit.Add(comp);
                comp.TakeDamage(damage);
                Camera.main.GetComponent<GeneralCamera>().Shake(shakeOnDamage, 0.3f);
                Instantiate(Resources.Load<GameObject>("Prefabs/Hit"), transform.position, Quaternion.identity);
            }
        }
    }
}
