/*
 * Pause menu toggled by the Cancel button: Pause shows it and sets time scale to 0, while Resume
 * hides it and restores 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PanelPause : MonoBehaviour
{
    [SerializeField]
    private GameObject firstSelect;
    /// <summary>
    /// Static, so all PanelPause instances share one flag, separate from PanelShop's flag of the
    /// same name.
    /// </summary>
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            // Reselecting on each press gives menu navigation a focus whenever the menu opens.
            EventSystem.current.SetSelectedGameObject(firstSelect);
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }
    public void Resume()
    {
        pauseMenuUI.SetActive(false);  //ポーズ画面非表示
        Time.timeScale = 1f;   //ゲーム内の時間進行を再開
        GameIsPaused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);   //ポーズ画面表示
        Time.timeScale = 0f;   //ゲーム内の時間の進行を停止
        GameIsPaused = true;
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
