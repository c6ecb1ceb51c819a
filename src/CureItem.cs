/*
 * Records whether the extra-life pickup was taken in PlayerPrefs key "Life". Touching the player
 * sets LifeNumber to 2, Update then hides Life, and OnDestroy saves the value.
 */
using UnityEngine;

public class CureItem : MonoBehaviour
{
    public AudioClip getSound;
    public GameObject Life;
    void Start()
    {
        // Falls back to 1 when the key is absent, as after Panel.start deletes it.
        LifeNumber = PlayerPrefs.GetInt("Life", 1);
    }
    void OnDestroy()
    {
        PlayerPrefs.SetInt("Life", LifeNumber);
        PlayerPrefs.Save();
    }

    void Update()
    {
        if (LifeNumber == 2)
        {
            Life.SetActive(false);
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            AudioSource.PlayClipAtPoint(getSound, transform.position);
            LifeNumber = 2;
        }
    }

    public int LifeNumber = 1;
}
