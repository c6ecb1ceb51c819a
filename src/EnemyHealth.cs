/*
 * Counts an enemy's hits, 1 per Bullet and 3 per Bullet2, and at zero or below removes it and
 * drops a coin where it stood.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour
{
    public int health;
    public GameObject coin;
    public GameObject m_explosionPrefab;
    void Start()
    {
    }
    void Update()
    {
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            Instantiate(m_explosionPrefab, collision.transform.localPosition, Quaternion.identity);
        }
        if (collision.gameObject.tag == "Bullet" && health > 0)
        {
            health--;
        }
        if (collision.gameObject.tag == "Bullet2" && health > 0)
        {
            health -= 3;
        }
        if (health <= 0)
        {
            // Destroy takes effect at frame end, so transform.position is still valid for the
            // coin.
            Destroy(gameObject);
            Instantiate(coin, transform.position, Quaternion.identity);
        }
    }
}
