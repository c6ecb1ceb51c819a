/*
 * Shows Bubble while the player is inside this trigger and hides it when the player leaves.
 */
using UnityEngine;

public class GaurdCon : MonoBehaviour
{
    public GameObject Bubble;
    void Start()
    {

    }

    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            Bubble.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            Bubble.SetActive(false);
        }
    }
}
