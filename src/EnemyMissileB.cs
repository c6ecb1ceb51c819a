/*
 * Fires a missile along the right axis every 100th frame, each lasting 10 seconds, and at frame
 * 500 adds a Rotate component with pos (0, 0, 270).
 */
using UnityEngine;

public class EnemyMissileB : MonoBehaviour
{
    public GameObject enemyMissilePrefab;
    public float missileSpeed;

    int timeCount = 0;

    void Update()
    {
        timeCount++;
        if (timeCount % 100 == 0)
        {
            GameObject obj = Instantiate(enemyMissilePrefab, transform.position, Quaternion.identity);
            obj.GetComponent<Rigidbody2D>().AddForce(transform.right * missileSpeed);
            Destroy(obj, 10);
        }
        // The counter equals 500 on a single frame, so the component is added once.
        if (timeCount == 500)
        {
            this.gameObject.AddComponent<Rotate>().pos = new Vector3(0, 0, 270);
        }
    }
}
