/*
 * Projectile that removes itself half a second after spawning. It flies at a fixed speed and
 * spawns an explosion on an Enemy it touches, or on a Boss in a solid collision.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float speed;
    public Rigidbody2D myRigidbody;
    public GameObject m_explosionPrefab;

    void Start()
    {
        Destroy(gameObject, 0.5f);
    }

    public void Setup(Vector2 velocity, Vector3 direction)
    {

        // Normalizing drops the incoming magnitude, so (3,4) and (30,40) both give (0.6,0.8) times
        // speed.
        myRigidbody.velocity = velocity.normalized * speed;
        transform.rotation = Quaternion.Euler(direction);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // localPosition is relative to the hit object's parent, so the explosion lands on the
            // target only when that parent sits at the origin or there is none.
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        Destroy(gameObject, 0.5f);
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        if (other.gameObject.CompareTag("Boss"))
        {
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        Destroy(gameObject, 0.5f);
    }
}
