// Does the engine's part for the game's scripts: builds the objects each scene holds, feeds the
// mouse and the contacts from typed commands, and prints one line of what the game shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Returned instead of a state line when the first word is unknown or its arguments fail that
    /// case's guard, so a bad command runs no frame.
    /// </summary>
    const string Commands = "commands: press X Y [X Y ...] | button NAME | touch TAG | put NAME X Y | wait S";
    // The screen's UI buttons, each wired to a public method of the screen's director.
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Build must be set before the frame: LoadScene only records the name, and the end of the
    /// frame clears the scene and calls Build, so TitleScene's director has been built and started
    /// by the time Show reads the state.
    /// </summary>
    public static string Start()
    {
        Engine.Build = Build;
        SceneManager.LoadScene("TitleScene");
        Engine.Frame(false, 0, 0);
        return Show();
    }

    public static string Run(string line)
    {
        // Words after the first become numbers, NaN where they don't parse; notNumber is the index
        // of the last NaN, or -1 when all parse, so "put Player 3 1" gives 0 and "press 1 2" gives
        // -1.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] number = word.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        int notNumber = Array.FindLastIndex(number, float.IsNaN);
        GameObject player = GameObject.Find("Player");
        switch (word.FirstOrDefault())
        {
            // Each X Y pair is one frame with the button held, the first also counting as the
            // press, then one more frame releases it at the last pair; "press 400 300 500 350" is
            // three frames.
            case "press" when notNumber < 0 && number.Length % 2 == 0 && number.Length > 0:
                for (int i = 0; i < number.Length; i += 2)
                {
                    Engine.Frame(true, number[i], number[i + 1]);
                }
                Engine.Frame(false, number[^2], number[^1]);
                break;
            case "button" when word.Length == 2:
                // The button's method runs inside the frame, after new scripts start and before
                // Update; an unknown name finds no action and only the empty frame runs.
                Engine.Frame(false, 0, 0, () => buttons.GetValueOrDefault(word[1])?.Invoke());
                break;
            case "touch" when word.Length == 2 && player != null && GameObject.FindGameObjectsWithTag(word[1]).Length > 0:
                GameObject other = GameObject.FindGameObjectsWithTag(word[1])[0];
                // A line's surface faces up, at right angles to the way the cube is turned.
                Vector3 right = other.transform.right;
                // For right (1, 0) this gives (0, 1), for (0.894, 0.447) it gives (-0.447, 0.894),
                // and for (-1, 0) the other branch still gives (0, 1).
                Vector2 normal = right.x >= 0 ? new Vector2(-right.y, right.x) : new Vector2(right.y, -right.x);
                // Only a CubeLine is met as a collision with that normal; every other tag reaches
                // the player's scripts as a trigger.
                Engine.Frame(false, 0, 0, () => Engine.Contact(player, other, word[1] == "CubeLine", normal));
                break;
            // notNumber == 0 means only the name failed to parse; z is always set to 0.
            case "put" when word.Length == 4 && notNumber == 0 && GameObject.Find(word[1]) != null:
                Engine.Frame(false, 0, 0, () => GameObject.Find(word[1]).transform.position = new Vector3(number[1], number[2], 0));
                break;
            case "wait" when notNumber < 0 && number.Length == 1:
                // Each frame is 0.02 s, so S times 50 frames, rounded: "wait 1.9" runs 95 frames
                // and "wait 0.02" one; a negative S runs none but still prints the state.
                for (int i = 0; i < Math.Round(number[0] * 50); i++)
                {
                    Engine.Frame(false, 0, 0);
                }
                break;
            default:
                return Commands;
        }
        return Show();
    }

    static void Build(string name)
    {
        buttons.Clear();
        switch (name)
        {
            case "TitleScene":
                new GameObject("TitleDirector").AddComponent<TitleDirector>();
                break;
            case "StageSelectScene":
                StageSelectDirector select = new GameObject("StageSelectDirector").AddComponent<StageSelectDirector>();
                buttons["Stage1"] = select.Stage1;
                buttons["Stage2"] = select.Stage2;
                break;
            case "ClearScene":
                new GameObject("ClearDirector").AddComponent<ClearDirector>();
                new GameObject("CoinNum").AddComponent<Text>();
                break;
            case "GameOverScene":
                GameOverDirector gameOver = new GameObject("GameOverDirector").AddComponent<GameOverDirector>();
                buttons["Retry"] = gameOver.Retry;
                buttons["Title"] = gameOver.Title;
                break;
            default:
                // Every other name, GameScene included, builds a stage; only GameScene2 puts the
                // goal at x 60 instead of 30.
                BuildStage(name == "GameScene2" ? 60 : 30);
                break;
        }
    }

    /// <summary>
    /// Coins lie at x 3, 9, 15 and so on below the goal, five on a 30 stage and ten on a 60 one.
    /// Show reads the player's first AudioSource as the coin sound and the second as the hit, so
    /// their order matters.
    /// </summary>
    static void BuildStage(float goalX)
    {
        GameObject director = new GameObject("GameDirector");
        director.AddComponent<GameDirector>();
        director.AddComponent<AudioSource>().Play();
        new GameObject("CoinNum").AddComponent<Text>();
        GameObject player = Thing("Player", 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerController>();
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        Thing("GoalLine", goalX, 0);
        for (int x = 3; x < goalX; x += 6)
        {
            Thing("Coin", x, 1);
        }
        Thing("Enemy", 12, 0);
        // Prefab takes the cube out of the scene, so it gets no Start or Update and no tag search
        // finds it; only its Instantiate copies take part.
        new GameObject("DrawCubeGenerator").AddComponent<DrawCubeGenerator>().cubePrefab = Engine.Prefab(Thing("Cube", 0, 0));
        GameObject flyEnemy = Engine.Prefab(Thing("FlyEnemy", 0, 0));
        flyEnemy.AddComponent<Rigidbody2D>();
        new GameObject("FlyEnemyGanerator").AddComponent<FlyEnemyGanerator>().flyEnemyPrefab = flyEnemy;
        new GameObject("FlyEnemyController").AddComponent<FlyEnemyController>();
    }

    // An object the player can touch, named and tagged tag.
    static GameObject Thing(string tag, float x, float y)
    {
        GameObject thing = new GameObject(tag) { tag = tag };
        thing.transform.position = new Vector3(x, y, 0);
        thing.AddComponent<Collider2D>();
        return thing;
    }

    /// <summary>
    /// Fields are joined with " | "; the player's details appear only where a Player exists, that
    /// is in a stage.
    /// </summary>
    static string Show()
    {
        List<string> shown = new List<string> { SceneManager.GetActiveScene().name };
        GameObject coinNum = GameObject.Find("CoinNum");
        if (coinNum != null)
        {
            shown.Add(coinNum.GetComponent<Text>().text);
        }
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            AudioSource[] sounds = player.GetComponents<AudioSource>();
            shown.Add($"player {Point(player.transform.position)} velocity {Point(player.GetComponent<Rigidbody2D>().velocity)} {player.GetComponent<Animator>().trigger}");
            shown.Add("camera " + Number(Camera.main.transform.position.x));
            shown.Add("cubes " + GameObject.FindGameObjectsWithTag("CubeLine").Length);
            shown.AddRange(GameObject.FindGameObjectsWithTag("FlyEnemy").Select(o => "fly " + Point(o.transform.position)));
            shown.Add("sounds" + (GameObject.Find("GameDirector").GetComponent<AudioSource>().isPlaying ? " music" : "")
                + (sounds[0].isPlaying ? " coin" : "") + (sounds[1].isPlaying ? " hit" : ""));
        }
        return string.Join(" | ", shown);
    }

    /// <summary>
    /// Vector3 values come in through the implicit conversion, which drops z; Number always writes
    /// two decimals with a point, as "0.80".
    /// </summary>
    static string Point(Vector2 v) => $"({Number(v.x)}, {Number(v.y)})";
    static string Number(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);
}
