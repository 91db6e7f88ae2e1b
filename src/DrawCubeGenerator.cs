/*
 * Turns a held mouse or touch drag into a trail of cube prefabs tagged "CubeLine", laid in world
 * space with z flattened to 0. Each press records the start point and calls ClearCube, which wipes
 * every existing CubeLine object when that press comes within doubleTouchTime seconds of the
 * previous one. While the button is held, each frame fills the gap from the last point to the
 * current one with cubes. The timer delta is shared between Update, which grows it, and ClearCube,
 * which reads and resets it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DrawCubeGenerator : MonoBehaviour
{
    // 生成するキューブ
    public GameObject cubePrefab;
    // 指などで触れられた座標を保存するための変数
    Vector3 touchPos;
    // ダブルタップ
    float delta;
    // 長さを求めるためのキューブ
    GameObject cube;
    // キューブライン
    public float lineLength = 0.03f;
    // キューブの方向
    public float cubeDir = 0.05f;
    /// <summary>
    /// Seconds allowed between two presses for them to count as a double tap that clears the drawn
    /// line.
    /// </summary>
    float doubleTouchTime = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchPos.z = 0f;
            // Called on every press, so delta is reset here whether or not the line was cleared.
            ClearCube();
        }
        if (Input.GetMouseButton(0))
        {

            Vector3 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            newPos.z = 0f;
            // 最後に触れた点と現在指が触れている場所の差分ベクトルを求め、

            // その長さがほとんどない場合は処理を飛ばす
            if ((newPos - touchPos).magnitude > lineLength)
            {
                // Because the movement exceeds lineLength, at least one of these differences is
                // positive, so the larger one used as a divisor below is never zero.
                float xDiff = Mathf.Abs(newPos.x - touchPos.x);
                float yDiff = Mathf.Abs(newPos.y - touchPos.y);
                Vector3 basePos = touchPos;

                // x軸の距離が大きい時
                if (xDiff >= yDiff)
                {

                    // Steps cubeDir along the major axis and moves the minor axis in proportion.
                    // For example, from (0,0) to (0.2,0.1), x grows by 0.05 and y by 0.025 per
                    // cube.
                    while (Mathf.Abs(basePos.x - touchPos.x) < xDiff)
                    {
                        // 円を生成し、長さを求めれるようにする。
                        cube = Instantiate(cubePrefab);
                        cube.tag = "CubeLine";
                        // Points the cube's local x axis toward the new point so it lies along the
                        // stroke.
                        cube.transform.right = (newPos - basePos).normalized;
                        // 始めの点を生成する。
                        cube.transform.position = basePos;
                        if (basePos.x < newPos.x)
                        {
                            basePos.x += cubeDir;
                        }
                        else if (basePos.x > newPos.x)
                        {
                            basePos.x -= cubeDir;
                        }
                        if (basePos.y < newPos.y)
                        {
                            basePos.y += cubeDir * yDiff / xDiff;
                        }
                        else if (basePos.y > newPos.y)
                        {
                            basePos.y -= cubeDir * yDiff / xDiff;
                        }

                    }
                }
                // A separate test rather than else, but xDiff and yDiff do not change, so only one
                // branch runs.
                if (xDiff < yDiff)
                {
                    while (Mathf.Abs(basePos.y - touchPos.y) < yDiff)
                    {
                        cube = Instantiate(cubePrefab);
                        cube.tag = "CubeLine";
                        cube.transform.right = (newPos - basePos).normalized;
                        cube.transform.position = basePos;
                        if (basePos.y < newPos.y)
                        {
                            basePos.y += cubeDir;
                        }
                        else if (basePos.y > newPos.y)
                        {
                            basePos.y -= cubeDir;
                        }
                        if (basePos.x < newPos.x)
                        {
                            basePos.x += cubeDir * xDiff / yDiff;
                        }
                        else if (basePos.x > newPos.x)
                        {
                            basePos.x -= cubeDir * xDiff / yDiff;
                        }

                    }
                }

            }

            // Updated on every held frame, so the next segment starts where this one ended.
            touchPos = newPos;
        }
        // Counts time since the last press, which ClearCube compares against doubleTouchTime.
        delta += Time.deltaTime;
    }
    void ClearCube()
    {
        if (delta < doubleTouchTime)
        {
            GameObject[] cubeLines = GameObject.FindGameObjectsWithTag("CubeLine");
            foreach (GameObject cubeLine in cubeLines)
            {
                Destroy(cubeLine);
            }
        }
        delta = 0f;
    }
}
