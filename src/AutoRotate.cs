using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float minRotSpeed;
    public float maxRotSpeed;
    float rotSpeed;

    // Start is called before the first frame update
    void Start()
    {
        rotSpeed = Random.Range(minRotSpeed, maxRotSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, rotSpeed * Time.deltaTime * (isAffectedBySlow ? Player.currentSlowMultiplier : 1));
    }

    public bool isAffectedBySlow = true;
}
