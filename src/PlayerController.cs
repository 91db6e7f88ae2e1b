/*
 * Drives the player rightward with force, capped by a speed check, and turns contacts into coin
 * pickups, game over or stage clear through the scene's GameDirector. The alive flag gates running
 * and the fall check, so a death stops the player from being pushed further.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // Rigidbody2Dを入れる
    Rigidbody2D rigid2D;

    // アニメーター
    Animator animator;
    /// <summary>
    /// Cleared on falling or touching an enemy, which stops the running force and the fall check.
    /// </summary>
    bool alive = true;
    float speedx;
    // 走る速度
    float runForce = 40f;
    /// <summary>
    /// Force is added only while horizontal speed is below this, which limits speed without
    /// clamping it.
    /// </summary>
    float maxRunSpeed = 2;
    // コインの間隔
    public float coinSpan = 0.01f;
    // コインの時間差分
    public float coinDelta;
    //　オーディオ
    AudioSource CoinSound;
    AudioSource TouchEnemy;
    // Start is called before the first frame update
    void Start()
    {
        // Rigidbody2Dの取得
        rigid2D = GetComponent<Rigidbody2D>();
        // Animatiorの取得
        animator = GetComponent<Animator>();
        // Expects at least two AudioSources. The first plays for coins and the second for enemy
        // hits, in component order.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        CoinSound = audioSources[0];
        TouchEnemy = audioSources[1];
        
    }

    // Update is called once per frame
    void Update()
    {
        if (alive)
        {
            // Cached here because OnCollisionEnter2D reads the same value.
            speedx = Mathf.Abs(rigid2D.velocity.x);
            if (speedx < maxRunSpeed)
            {
                this.rigid2D.AddForce(transform.right * runForce);
                //アニメーター
                this.animator.SetTrigger("RunTrigger");
            }
            //画面外に出たら、ゲームオーバー

            if (this.transform.position.y < -5.5f)
            {
                // Clearing alive first makes the fall check fire only once, so only one GameOver
                // coroutine starts from falling.
                alive = false;
                rigid2D.velocity = Vector2.zero;
                GameDirector gameDirector = GameObject.Find("GameDirector").GetComponent<GameDirector>();
                StartCoroutine(gameDirector.GameOver());

            }
        }
        // Keeps counting even after death.
        coinDelta += Time.deltaTime;
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "CubeLine")
        {
            if (speedx < maxRunSpeed)
            {
                Vector2 normal = coll.contacts[0].normal;
                Vector2 unitNormal = normal.normalized;
                // Removes the velocity component along the contact normal, leaving the part along
                // the cube line. For example, velocity (1,-1) against normal (0,1) gives (1,0).
                Vector2 vel = rigid2D.velocity - Vector2.Dot(rigid2D.velocity, unitNormal) * normal;

                rigid2D.AddForce(vel);
            }
        }
    }
    // プレイヤーに触れたら消させるスクリプト
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // The stage's own GameDirector, which also holds the music.
        GameDirector gameDirector = GameObject.Find("GameDirector").GetComponent<GameDirector>();

        // 取ったコインを消す処理
        if (coll.gameObject.tag == "Coin")
        {
            // A coin touched within coinSpan seconds of the last pickup is ignored and is not
            // destroyed.
            if (coinSpan < coinDelta) 
            {

                gameDirector.GetCoin(coll);
                CoinSound.Play();
                coinDelta = 0f;
            }
            
        }

        // 敵に触れたら
        if (coll.gameObject.tag.Contains("Enemy"))
        {
            TouchEnemy.Play();
            //アニメーター
            this.animator.SetTrigger("DamageTrigger");
            alive = false;
            rigid2D.velocity = Vector2.zero;
            StartCoroutine(gameDirector.GameOver());

        }
        // ゴールの線に当たったら
       if (coll.gameObject.tag == "GoalLine")
        {
            // Loads the clear scene immediately, with no delay.
            gameDirector.Clear();

        }
        
       

    }

    

}
