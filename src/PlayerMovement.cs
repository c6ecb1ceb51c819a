/*
 * Each frame, the raw axes set the Rigidbody2D's velocity, and the last non-zero direction is kept
 * as facing, which starts out rightward. Fire1 copies projectiles[BulletNumber] one shotDistance
 * ahead along facing and passes the direction and its angle to the copy's Arrow, or else to its
 * Arrow1. BulletNumber is read from PlayerPrefs in Start, then written back and saved on destroy.
 */
using System;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Picks the projectile that Fire1 fires; the shop sets it, and it persists under "BulletSword".
    /// </summary>
    public int BulletNumber;
    public GameObject[] projectiles;
    // Far enough ahead that a new projectile doesn't touch the player.
    public float shotDistance = 1f;
    private Rigidbody2D myRigidbody;
    private Vector2 facing = new Vector2(1, 0);

    void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
        BulletNumber = PlayerPrefs.GetInt("BulletSword", 0);
    }
    void OnDestroy()
    {
        PlayerPrefs.SetInt("BulletSword", BulletNumber);
        PlayerPrefs.Save();
    }

    void Update()
    {
        Vector2 move = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        myRigidbody.velocity = move * speed;
        if (move.x != 0 || move.y != 0)
        {
            facing = move;
        }
        if (Input.GetButtonDown("Fire1"))
        {
            GameObject shot = Instantiate(projectiles[BulletNumber], transform.position + facing.normalized * shotDistance, Quaternion.identity);
            // The angle about z in degrees: facing (0, 1) gives 90 and (-1, 0) gives 180.
            Vector3 direction = new Vector3(0, 0, MathF.Atan2(facing.y, facing.x) * 180 / MathF.PI);
            Arrow arrow = shot.GetComponent<Arrow>();
            if (arrow != null)
            {
                arrow.Setup(facing, direction);
            }
            else
            {
                shot.GetComponent<Arrow1>().Setup(facing, direction);
            }
        }
    }
}
