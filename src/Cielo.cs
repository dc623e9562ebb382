/*
 * Drifts the sky left at 0.3 units per second and wraps it from x = -20 back to x = 20 at height
 * 3.87.
 */
using UnityEngine;

public class Cielo : MonoBehaviour
{
    Rigidbody2D rb2d;
    float Velocidad = -0.3f;

    public void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    public void Update()
    {
        if(transform.position.x <= -20)
        {
            transform.position = new Vector3(20, 3.87f, 0);
        }

        rb2d.velocity = new Vector2(Velocidad, 0);
    }
}
