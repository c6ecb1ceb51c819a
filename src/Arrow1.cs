/*
 * Arrow variant with no lifetime limit until it touches something; each contact then schedules its
 * removal 5 seconds later. Triggers explode on Enemy and Boss, solid collisions only on Enemy.
 */
using UnityEngine;

public class Arrow1 : MonoBehaviour
{
    public float speed;
    public Rigidbody2D myRigidbody;
    public GameObject m_explosionPrefab;

    void Start()
    {
        
    }

    public void Setup(Vector2 velocity, Vector3 direction)
    {

        // Only the direction of velocity is kept; speed alone sets how fast the arrow moves.
        myRigidbody.velocity = velocity.normalized * speed;
        transform.rotation = Quaternion.Euler(direction);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        if (other.gameObject.CompareTag("Boss"))
        {
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        Destroy(gameObject, 5);
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        Destroy(gameObject, 5);
    }
}
