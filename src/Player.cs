/*
 * Holds the player's hit points and heal charges and shows both in UI texts. At zero health it
 * plays the death animation and, after 3 seconds, reloads a scene chosen by sampleScene. The
 * static HealthCount is loaded from "HCount" and saved on destroy, so it carries across scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
	private bool isDown;
	public int health;
	public int Maxhealth;
	private Animator anim;
	public  Text text_Result;
	public Text PlayerHealth;
	public int sampleScene;
	public static int HealthCount;
	public int MaxHealthCount;
	public Text HealthCounter;
	public  GameObject panelstart;
	private string enemyTag = "Enemy";
	void Start()
	{
		
		anim = GetComponent<Animator>();
		health = Maxhealth = 3;
		HealthCount = MaxHealthCount;
		// The stored count, default 2, replaces the MaxHealthCount just assigned.
		HealthCount = PlayerPrefs.GetInt("HCount",2);
	}
	void OnDestroy()
	{
		PlayerPrefs.SetInt("HCount", HealthCount);
		PlayerPrefs.Save();
	}

	void Update()
	{
		PlayerHealth.text = " " + health;
		HealthCounter.text = " " + HealthCount;
		// Each Health press spends one charge to heal 3, capped at Maxhealth: at 1 of 3, 1+3=4
		// clamps to 3 and the count drops by one. With no charges nothing happens.
		if (Input.GetButtonDown("Health"))
		{
			if (HealthCount < 1)
			{
				return;
			}
            else
            {
				health += 3;
				if (health > Maxhealth)
				{
					health = Maxhealth;
				}
				HealthCount--;
            }
			
        }
    }
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == enemyTag)
		{
			health--;
			if (health <= 0)
			{
				isDown = true;
				text_Result.text = "Game Over...";
				anim.Play("death");
				// Invoke runs on scaled time, so the delay stalls while time scale is 0.
				Invoke("CallTitle", 3);
			}
		}
		if (collision.gameObject.CompareTag("EnemyBullet"))
        {
			health--;
			if (health <= 0)
			{
				isDown = true;
				text_Result.text = "Game Over...";
				anim.Play("death");
				Invoke("CallTitle", 3);
			}
		}
		// A Life pickup raises the cap by one and refills health to it.
		if (collision.gameObject.tag == "Life")
        {
			Maxhealth++;
			health = Maxhealth;
		}
	}
	void OnTriggerEnter2D(Collider2D target)
	{
		if (target.tag == "EnemyBullet")
		{
			health--;
			if (health <= 0)
			{
				isDown = true;
				text_Result.text = "Game Over...";
				anim.Play("death");
				Invoke("CallTitle", 3);
			}
		}

	}
	void CallTitle()
	{
		// Values outside 0 to 7 load no scene.
		if(sampleScene == 0)
        {
			SceneManager.LoadScene("SampleScene");
        }
		if (sampleScene == 1)
		{ 
		SceneManager.LoadScene("SampleScene 1");
		}
		if (sampleScene == 2)
		{
			SceneManager.LoadScene("SampleScene 2");
		}
		if (sampleScene == 3)
		{
			SceneManager.LoadScene("SampleScene 3");
		}
		if (sampleScene == 4)
		{
			SceneManager.LoadScene("SampleScene 4");
		}
		if (sampleScene == 5)
		{
			SceneManager.LoadScene("SampleScene 5");
		}
		if (sampleScene == 6)
		{
			SceneManager.LoadScene("SampleScene 6");
		}
		if (sampleScene == 7)
		{
			SceneManager.LoadScene("SampleScene 7");
		}
		
	}
	public void AddHP(int amount)
	{
		health += amount;
		if (health > Maxhealth)
		{
			health = Maxhealth;
		}
	}
	public void SavePlayer()
    {
		SaveSystem.SavePlayer(this);
    }
	public void LoadPlayer()
    {
		panelstart.SetActive(false);
		Time.timeScale = 1;
		// Position is rebuilt from the x, y, z order PlayerData stores.
		PlayerData data = SaveSystem.LoadPlayer();
		health = data.health;
		Maxhealth = data.Maxhealth;
		Vector3 position;
		position.x = data.position[0];
		position.y = data.position[1];
		position.z = data.position[2];
		transform.position = position;
	}
}
