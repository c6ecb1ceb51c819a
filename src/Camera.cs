/*
 * Each frame copies the player's x and y onto the camera, keeping its starting z.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    public GameObject player;
    private Vector3 targetPos;
    void Start()
    {
        // Seeding from the current position keeps z, which SetTargetPos never changes.
        targetPos = transform.position;
    }
    void Update()
    {
        SetTargetPos();
        transform.position = targetPos;
    }
    void SetTargetPos()
    {
        targetPos.x = player.transform.position.x;
        targetPos.y = player.transform.position.y;
    }
}
