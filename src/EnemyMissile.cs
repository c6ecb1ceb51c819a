/*
 * Spawns a missile every 60th frame, pushes it along the object's forward axis, and removes it
 * after 3 seconds.
 */
using UnityEngine;

public class EnemyMissile : MonoBehaviour
{
    public GameObject enemyMissilePrefab;
    public float missileSpeed;

    int timeCount = 0;
    void Start()
    {
    }

    void Update()
    {
        timeCount++;
        // The rate follows frame rate: one missile per second at 60 fps, one every two seconds at
        // 30.
        if (timeCount % 60 == 0)
        {
            GameObject obj = Instantiate(enemyMissilePrefab, transform.position, Quaternion.identity);
            obj.GetComponent<Rigidbody2D>().AddForce(transform.forward * missileSpeed);
            Destroy(obj, 3);
        }
    }
}
