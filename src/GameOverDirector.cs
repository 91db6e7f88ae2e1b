using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverDirector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Coins are cleared on game over, so a retry starts from zero.
        GameDirector.coinNum = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Retry()
    {

        // Reloads the last stage that ran GameDirector.Start.
        SceneManager.LoadScene(GameDirector.sceneName);
    }
    public void Title()
    {

        SceneManager.LoadScene("TitleScene");
    }
}
