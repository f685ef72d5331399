/*
 * Emits steam particles pushed upward at intervals, slowing its spawn clock to a tenth while the
 * player focuses.
 */
using UnityEngine;

public class SteamSpawner : MonoBehaviour, IFocusReactor
{
    private float timer;
    private float slowFactor = 1f;

    [SerializeField]
    private float spawnRate = 2f;


    void Start()
    {

    }


    void Update()
    {
        // The timer starts at 0, so the first puff spawns on the first frame.
        timer -= Time.deltaTime * slowFactor;
        if(timer <= 0)
        {
            SpawnSteam();
            // The next interval is 1.7..2.3 seconds at the default rate; focus makes it ten times
            // longer.
            timer += spawnRate + Random.Range(-0.3f, 0.3f);
        }
    }

    private void SpawnSteam()
    {
        GameObject steam = Instantiate(Resources.Load<GameObject>("Prefabs/SteamParticle"), (Vector2)transform.position + new Vector2(Random.Range(-0.2f, 0.2f),0), Quaternion.identity);
        Rigidbody2D rb2d = steam.GetComponent<Rigidbody2D>();
        rb2d.AddForce(Vector2.up * 1.5f, ForceMode2D.Impulse);
    }

    public void OnFocus()
    {
        slowFactor = 0.1f;
    }

    public void OnUnfocus()
    {
        slowFactor = 1f;
    }
}
