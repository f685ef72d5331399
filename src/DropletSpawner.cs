/*
 * Spawns debris at random offsets every 0.03 scaled seconds while the player is within 15
 * horizontal units, and OnFocus slows the timer to a tenth.
 */
using UnityEngine;

public class DropletSpawner : MonoBehaviour, IFocusReactor
{
	private float timer, slowFactor = 1;
	private Transform player;
	// Start is called before the first frame update
	private void Start()
	{
		player = GameObject.Find("Player").transform;
	}

	// Update is called once per frame
	private void Update()
	{
		if (Mathf.Abs(transform.position.x - player.position.x) > 15) return;

		timer -= Time.deltaTime * slowFactor;

		if (timer <= 0)
		{
			SpawnDroplet();
			// Adding the interval keeps leftover time, but at most one droplet spawns per frame.
			timer += 0.03f;
		}
	}

	private void SpawnDroplet()
    {
		Instantiate(Resources.Load<GameObject>("Prefabs/Debris"), (Vector2)transform.position + 
			new Vector2(Random.Range(-2.5f, 2.5f), Random.Range(0f, 0.5f)), Quaternion.identity);
    }

	public void OnFocus()
	{
		slowFactor = 0.1f;
	}

	public void OnUnfocus()
	{
		slowFactor = 1;
	}
}
