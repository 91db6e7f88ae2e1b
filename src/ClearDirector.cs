using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClearDirector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The count is zero-padded to two digits, so 7 shows as "07".
        GameObject
            .Find("CoinNum")
            .GetComponent<Text>()
            .text = "取得コイン " + GameDirector.coinNum.ToString("D2");

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Any click or tap on the clear screen returns to the title.
            SceneManager.LoadScene("TitleScene");
        }
    }
}
