/*
 * Enemy shot that vanishes on touching the player, leaving an explosion at the player's local
 * position, or on touching a tile, with no explosion.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public GameObject m_explosionPrefab;
    void Start()
    {

    }

    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            Destroy(gameObject);
            Instantiate(m_explosionPrefab, target.transform.localPosition, Quaternion.identity);
        }
        if (target.tag == "Tile")
        {
            Destroy(gameObject);
        }
    }
}
