/*
 * Holds the coin count in a static field so it survives scene loads, shows it on the CoinNum text,
 * and records the active scene name for a retry. It also handles coin pickup, stage clear and the
 * delayed game over transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameDirector : MonoBehaviour
{
    /// <summary>
    /// Reset to zero by the title and game over scenes.
    /// </summary>
    public static int coinNum = 0;
    public static string sceneName;
    
    // Start is called before the first frame update
    void Start()
    {
        GameObject.Find("CoinNum").GetComponent<Text>().text = "コイン×" + coinNum.ToString("D2");
        sceneName = SceneManager.GetActiveScene().name;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void GetCoin(Collider2D coll) 
    {
        coinNum++;
        Destroy(coll.gameObject);
        GameObject.Find("CoinNum").GetComponent<Text>().text = "コイン×" + coinNum.ToString("D2");
    }

    public void Clear()
    {
        SceneManager.LoadScene("ClearScene");
    }
    /// <summary>
    /// Must be run through StartCoroutine. It stops the music, waits two seconds, then loads the
    /// game over scene.
    /// </summary>
    public IEnumerator GameOver()
    {
        GameObject.Find("GameDirector").GetComponent<AudioSource>().Stop();
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("GameOverScene");
    }
}
