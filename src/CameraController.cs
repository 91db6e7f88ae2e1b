using UnityEngine;

public class CameraController : MonoBehaviour
{
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        this.player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows the player, so the view scrolls sideways while height and depth stay as
        // set in the scene.
        this.transform.position = new Vector3(
            player.transform.position.x,
            this.transform.position.y,
            this.transform.position.z);
    }
}
