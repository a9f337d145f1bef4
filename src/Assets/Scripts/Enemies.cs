/*
 * Sways the object sideways around its starting x, reversing direction once it passes 2 units to
 * either side.
 */
using UnityEngine;

public class Enemies : MonoBehaviour
{
    private float xStart = 0f;
    private float xChange = 0f;
    private void Start()
    {
        xStart = transform.position.x;
        // Random speed between 0.2 and 0.4 units per second.
        xChange = Random.Range(1f, 2f) * 0.2f;
    }

    private void Update()
    {
        float x = transform.position.x + xChange * Time.deltaTime;
        transform.position = new Vector3(x, transform.position.y, 0);
        if (x > xStart + 2f || x < xStart - 2f)
        {
            xChange *= -1f;
        }
    }
}
