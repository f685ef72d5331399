using UnityEngine;

public class DynamicOnSwap : MonoBehaviour, ISelfSwapReactor {

    public void OnSelfSwap() {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
