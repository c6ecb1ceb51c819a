/*
 * Shot that flies straight to where the player stood at spawn and vanishes on arrival. Hits end it
 * early, and player contact also spawns an explosion.
 */
using UnityEngine;

public class Enemyprojectile : MonoBehaviour
{
    public float speed;
    private Transform player;
    private Vector2 target;
    public GameObject m_explosionPrefab;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Captured once, so the shot does not follow the player afterward.
        target = new Vector2(player.position.x, player.position.y);
    }

    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);

        // MoveTowards returns the target exactly once it is within one step, so this equality does
        // become true.
        if (transform.position.x == target.x && transform.position.y == target.y)
        {
            Destroy(this.gameObject);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Bullet triggers also take this branch and explode; sword triggers reach the next branch
        // with no explosion.
        if (other.CompareTag("Player") || other.CompareTag("Bullet"))
        {
            DestroyProjectile();
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);
        }
        else if (other.CompareTag("Bullet") || other.CompareTag("sword"))
        {
            DestroyProjectile();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {

        if (other.collider.tag == "Player")
        {
            DestroyProjectile();
            Instantiate(m_explosionPrefab, other.transform.localPosition, Quaternion.identity);

        }
        else if (other.collider.tag == "Bullet" || other.collider.tag == "Event" || other.collider.tag == "sword")
        {
            // Bullet, Event and sword colliders remove it with no explosion.
            DestroyProjectile();
        }
    }

    void DestroyProjectile()
    {
        Destroy(this.gameObject);
    }
}
