/*
 * Spawns an explosion at the local position of any Enemy or Boss it collides with. Unlike the
 * arrows, it never removes itself.
 */
using UnityEngine;

public class fire : MonoBehaviour
{
    public GameObject m_explosionPrefab;
    void Start()
    {

    }

    void Update()
    {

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
    }
}
