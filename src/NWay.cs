/*
 * Spawns wayNumber missiles at once, fanned 15 degrees apart about the Y axis around zero, each
 * parented here.
 */
using UnityEngine;

public class NWay : MonoBehaviour
{
    public GameObject enemyFireMissilePrefab;
    public int wayNumber;

    void Start()
    {

        for (int i = 0; i < wayNumber; i++)
        {
            // For wayNumber 3 the angles are -15, 0 and 15; for 2, -7.5 and 7.5.
            GameObject bullet = Instantiate(enemyFireMissilePrefab, this.transform.position, Quaternion.Euler(0, 7.5f - 7.5f * wayNumber + 15 * i, 0));
            bullet.transform.SetParent(gameObject.transform);
        }
    }
}
