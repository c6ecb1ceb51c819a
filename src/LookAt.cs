/*
 * Each frame turns the forward axis toward the object named Player, found once by name.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    GameObject target;
    void Start()
    {
        target = GameObject.Find("Player");
    }

    void Update()
    {
        gameObject.transform.LookAt(target.transform.position);
    }
}
