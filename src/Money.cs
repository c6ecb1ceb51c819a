/*
 * Coin pickup: on touching the player it adds Worth to the shared PanelShop.moneyAmount, then
 * removes itself and plays its sound.
 */
using UnityEngine;

public class Money : MonoBehaviour
{
    public int Worth;
    public AudioClip getSound;
    void Start()
    {

    }

    void Update()
    {

    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            PanelShop.moneyAmount += Worth;
            // Removal is deferred to frame end, so transform.position is still readable next line.
            Destroy(gameObject);
            AudioSource.PlayClipAtPoint(getSound, transform.position);
        }
    }
}
