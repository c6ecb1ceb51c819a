/*
 * Serializable snapshot of the player's health, maximum health and position, the last as three
 * floats in x, y, z order.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public int health;
    public int Maxhealth;
    public float[] position;
    public PlayerData (Player player)
    {
        health = player.health;
        Maxhealth = player.Maxhealth;

        position = new float[3];
        position[0] = player.transform.position.x;
        position[1] = player.transform.position.y;
        position[2] = player.transform.position.z;
    }
}
