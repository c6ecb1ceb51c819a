/*
 * Shop that opens and stops time when the player enters its trigger, and spends the static
 * moneyAmount on upgrades. The balance is loaded from "Money1" at Start and saved on destroy. It
 * is shared with Money pickups and Panel's reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour
{
    [SerializeField]
    private GameObject firstSelect;
    public static bool GameIsPaused = false;
    public GameObject panelShop;
    public static int moneyAmount;
    public Text text_Money;
    public int PriceS;
    public int Price;
    public int PriceH;
    /// <summary>
    /// Buy and Buy2 set this player's BulletNumber to 1 or 2; Buy3 adds a heal charge to the static
    /// Player.HealthCount.
    /// </summary>
    public Player target;
    void Start()
    {
        moneyAmount = PlayerPrefs.GetInt("Money1", 0);
    }
    void OnDestroy()
    {
        PlayerPrefs.SetInt("Money1", moneyAmount);
        PlayerPrefs.Save();
    }

    void Update()
    {
        text_Money.text = " " + moneyAmount;
    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            EventSystem.current.SetSelectedGameObject(firstSelect);
            // If the flag is already set on entry, Buy, Buy2 and Buy3 are tried in turn. A success
            // clears it, skipping the rest, and the final else calls Pause. If all fail, Cancel
            // closes the shop.
            if (GameIsPaused)
            {
                Buy();
            }
            if (GameIsPaused)
            {
                Buy2();
            }
            if (GameIsPaused)
            {
                Buy3();
            }
            if (GameIsPaused)
            {
                Cancel();
            }
            else
            {
                Pause();
            }
        }
    }
    public void Buy()
    {
        if (moneyAmount >= PriceS)
        {
            moneyAmount -= PriceS;
            target.GetComponent<PlayerMovement>().BulletNumber = 1;
            // A purchase leaves the panel shown and time stopped; only Cancel hides it and
            // restores the time scale.
            GameIsPaused = false;
        }
    }
    public void Buy2()
    {
        if (moneyAmount >= Price)
        {
            moneyAmount -= Price;
            target.GetComponent<PlayerMovement>().BulletNumber = 2;
            GameIsPaused = false;
        }
    }
    public void Buy3()
    {
        if (moneyAmount >= PriceH)
        {
            moneyAmount -= PriceH;
            Player.HealthCount++;
            GameIsPaused = false;
        }
    }
    public void Cancel()
    {
        panelShop.SetActive(false);  //ポーズ画面非表示
        Time.timeScale = 1f;   //ゲーム内の時間進行を再開
        GameIsPaused = false;
    }

    void Pause()
    {
        panelShop.SetActive(true);   //ポーズ画面表示
        Time.timeScale = 0f;   //ゲーム内の時間の進行を停止
        GameIsPaused = true;
    }
}
