/*
 * Removes its object about 4 seconds after its first Update.
 */
using UnityEngine;

public class effect : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        Destroy(gameObject, 4f);
    }
}
