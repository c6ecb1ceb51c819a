/*
 * Start menu that freezes game time until start resumes it. Start then clears the saved progress
 * keys and resets the values already loaded into memory, including every CureItem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Panel : MonoBehaviour
{
    [SerializeField]
    private GameObject firstSelect;
    public GameObject panelstart;
    void Start()
    {
        Time.timeScale = 0;
        // Gives keyboard or controller navigation a focused button while time is stopped.
        EventSystem.current.SetSelectedGameObject(firstSelect);
    }


    void Update()
    {

    }
    public void start()
    {
        Time.timeScale = 1;
        panelstart.SetActive(false);
        PlayerPrefs.DeleteKey("Life");
        PlayerPrefs.DeleteKey("HCount");
        PlayerPrefs.DeleteKey("Money1");
        PlayerPrefs.DeleteKey("SCORE");
        PlayerPrefs.DeleteKey("BulletSword");
        // The readers loaded their values in Start and save them back on destroy, so they take the
        // defaults too.
        PanelShop.moneyAmount = 0;
        Player.HealthCount = 2;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().BulletNumber = 0;
        // Passing true also finds CureItems on inactive objects, so those are reset too.
        foreach (CureItem cure in FindObjectsOfType<CureItem>(true))
        {
            cure.LifeNumber = 1;
            cure.Life.SetActive(true);
        }
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
