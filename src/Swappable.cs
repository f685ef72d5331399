using UnityEngine;

public class Swappable : MonoBehaviour
{
    private Player player;
    private GameObject swapRange;

    // Start is called before the first frame update
    private void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        swapRange = player.transform.Find("SwapRange").gameObject;
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    private void OnDisable()
    {
        // Remove from player list in the event of destruction
        player.RemoveSwappable(this);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == swapRange) player.AddSwappable(this);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject == swapRange) player.AddSwappable(this);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == swapRange) player.RemoveSwappable(this);
    }
}
