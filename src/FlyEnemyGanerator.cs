/*
 * Spawns one flying enemy every span seconds, 10 by default, at a fixed x 20 units beyond
 * GoalLine, read once in Start, and a random whole-number height.
 */
using UnityEngine;

public class FlyEnemyGanerator : MonoBehaviour
{
    // 空飛ぶ敵
    public GameObject flyEnemyPrefab;
    //ゴールの線
    GameObject goalLine;
    // 空飛ぶ敵の間隔
    float span = 10f;
    // 時間差分
    float delta;
    //　空飛ぶ敵の位置
    float appearancePositionX;
    int appearancePositionY;
    // Rigidbody2Dの取得
    Rigidbody2D rigid2D;
    void Start()
    {
        goalLine = GameObject.Find("GoalLine");
        appearancePositionX = goalLine.transform.position.x+20;
        rigid2D = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
        delta += Time.deltaTime;
        //一定時間経過したら
        if (delta > span)
        {
            // Resets the timer so spawns repeat at the same interval.
            delta = 0;
            //空飛ぶ敵生成
            GameObject flyEnemy = Instantiate(flyEnemyPrefab);
            // The integer overload excludes the maximum, so heights run from -4 to 4.
            appearancePositionY = Random.Range(-4, 5);
            flyEnemy.transform.position = new Vector2(appearancePositionX, appearancePositionY);
        }


    }
}
