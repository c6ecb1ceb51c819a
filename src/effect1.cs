/*
 * Removes its object about half a second after its first Update.
 */
using UnityEngine;

public class effect1 : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        Destroy(gameObject, 0.5f);
    }
}
