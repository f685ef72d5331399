using UnityEngine;

public class HitEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        GetComponent<SpriteRenderer>().flipX = Random.Range(0, 2) == 0 ? false : true;

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/SFX/hit"), transform.position, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DoDestroy() {
        Destroy(gameObject);
    }
}
