using UnityEngine;

public class LaserBeam : MonoBehaviour
{
    public float angle;

    // Start is called before the first frame update
    private void Start()
    {
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    private void FixedUpdate()
    {
    }

    public void SelfDestruct()
    {
        Destroy(transform.GetChild(0).gameObject);
        Destroy(gameObject);
    }
}
