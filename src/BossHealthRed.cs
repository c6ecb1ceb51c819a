/*
 * Counts a boss's hits on the slider named BossSliderRed. At zero or below it removes this object
 * and spawns the assigned BossRed prefab at a fixed point.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthRed : MonoBehaviour
{
    [SerializeField]
    public int health;
    public GameObject BossRed;
    public GameObject m_explosionPrefab;
    Slider enemyHPSlider;

    // Start is called before the first frame update
    void Start()
    {
        enemyHPSlider = GameObject.Find("BossSliderRed").GetComponent<Slider>();
        // Setting maxValue before value keeps the slider full at the starting health.
        enemyHPSlider.maxValue = health;
        enemyHPSlider.value = health;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.collider.tag == "Player")
        {
            Instantiate(m_explosionPrefab, collision.transform.localPosition, Quaternion.identity);
        }
        if (collision.gameObject.tag == "Bullet" && health > 0)
        {
            health--;
            enemyHPSlider.value = health;
        }
        if (collision.gameObject.tag == "Bullet2" && health > 0)
        {
            health -= 3;
            enemyHPSlider.value = health;
        }

        // Bullet2 can overshoot zero, e.g. 2 - 3 = -1, so the check is <= rather than ==.
        if (health <= 0)
        {
            // Destroy is deferred to the end of the frame, so the spawn below still runs.
            Destroy(gameObject);
            Instantiate(BossRed, new Vector3(-174f, 2f, 0f), Quaternion.identity);
        }
    }
}
