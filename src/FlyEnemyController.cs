using UnityEngine;

public class FlyEnemyController : MonoBehaviour
{
    // 空飛ぶ敵を格納するのに使う
    GameObject[] flyEnemy;
    Vector2 flyEnemySpeed = new Vector2(-1f, 0);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Enemies are looked up every frame so newly spawned ones also get the speed.
        flyEnemy = GameObject.FindGameObjectsWithTag("FlyEnemy");
        foreach (GameObject obj in flyEnemy)
        {
            // Velocity is set rather than added, so every enemy drifts left at a steady 1 unit per
            // second.
            obj.GetComponent<Rigidbody2D>().velocity = flyEnemySpeed;

        }
    }

}
