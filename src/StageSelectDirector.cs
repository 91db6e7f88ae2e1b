using UnityEngine;
using UnityEngine.SceneManagement;

public class StageSelectDirector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Stage1()
    {

        // Stage buttons map to fixed scene names that must exist in the build settings.
        SceneManager.LoadScene("GameScene");
    }
    public void Stage2()
    {

        SceneManager.LoadScene("GameScene2");
    }
}
