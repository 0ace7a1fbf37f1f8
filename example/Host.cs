using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does what Unity's player does with the game's scene. It builds the scene, runs
/// frames of 1/60 s, and plays the player's part on typed commands, printing a status line after
/// each one.
/// </summary>
public class Host
{
    public static void Main(string[] args)
    {
        int width = args.Length > 1 ? int.Parse(args[0]) : 1080;
        int height = args.Length > 1 ? int.Parse(args[1]) : 1920;
        var host = new Host(width, height, "game.prefs");
        Console.WriteLine(host.Status());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0) Console.WriteLine(host.Run(line));
        }
        host.Quit();
    }

    /// <summary>Loads the prefs from prefsFile (none kept when null), builds the scene and runs its first frame.</summary>
    public Host(int width, int height, string prefsFile)
    {
        Scene.Reset();
        Screen.width = width;
        Screen.height = height;
        PlayerPrefs.Load(prefsFile);
        GameScene.Build();
        Scene.Load();
        Scene.Frame();
    }

    public void Quit()
    {
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command and returns its status line.</summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string note = "";
        int frames = 1;
        switch (words[0])
        {
            case "down":
            case "move":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.down = words[0] == "down";
                break;
            case "up":
                Input.up = true;
                break;
            case "click":
                note = Click(words[1]);
                break;
            case "hit":
                note = Hit(words[1]);
                break;
            case "wait":
                frames = (int)Math.Round(Number(words[1]) * 60);
                break;
            default:
                note = "unknown command: " + words[0];
                frames = 0;
                break;
        }
        for (; frames > 0; frames--) Scene.Frame();
        Input.down = Input.up = false;
        return note.Length > 0 ? note + " | " + Status() : Status();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string Click(string name)
    {
        Button button = Scene.objects.Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) return "no button " + name;
        if (!button.interactable || !button.enabled) return name + " did not respond";
        button.onClick.Invoke();
        return "";
    }

    /// <summary>
    /// The ball touches the nearest active object with the tag, as the physics engine reports it:
    /// a trigger, or a collision after the ball's velocity is reflected off that object.
    /// </summary>
    static string Hit(string tag)
    {
        Ball ball = Ball();
        if (ball == null || !ball.gameObject.activeInHierarchy) return "no ball in play";
        Vector2 at = ball.transform.position;
        GameObject target = GameObject.FindGameObjectsWithTag(tag)
            .OrderBy(o => Vector2.Distance(o.transform.position, at)).FirstOrDefault();
        Collider2D collider = target == null ? null : target.GetComponent<Collider2D>();
        if (collider == null || !collider.enabled) return "no contact with " + tag;
        if (collider.isTrigger)
        {
            Scene.Send(ball.gameObject, "OnTriggerEnter2D", collider);
            return "";
        }
        Vector2 point = target.transform.position;
        Vector2 normal = at - point;
        float length = normal.magnitude;
        normal = length > 0 ? new Vector2(normal.x / length, normal.y / length) : new Vector2(0, 1);
        var body = ball.GetComponent<Rigidbody2D>();
        float dot = body.velocity.x * normal.x + body.velocity.y * normal.y;
        if (dot < 0) body.velocity = new Vector2(body.velocity.x - 2 * dot * normal.x, body.velocity.y - 2 * dot * normal.y);
        Scene.Send(ball.gameObject, "OnCollisionEnter2D", new Collision2D(target, point));
        return "";
    }

    public static Ball Ball()
    {
        return Scene.objects.Select(o => o.GetComponent<Ball>()).FirstOrDefault(b => b != null);
    }

    /// <summary>State, score label, coin label, ink, the ball, the open menus and popups, and the music.</summary>
    public string Status()
    {
        UIManager ui = UIManager.Instance;
        GameObject[] menus =
        {
            ui.menuMain, ui.startMenu, ui.gameplayUI, ui.menuBallSelector, ui.menuColorSelector, ui.menuShop,
            ui.menuSettings, ui.menuGift, ui.freeSpin, ui.menuPreGameover, ui.menuGameover, ui.menuPause, ui.menuPrivacyPolicy,
        };
        Ball ball = Ball();
        string ballText = ball == null ? "none" : !ball.gameObject.activeInHierarchy ? "hidden" :
            ((Vector2)ball.transform.position).ToString() + " v " + ball.GetComponent<Rigidbody2D>().velocity;
        AudioSource music = AudioManager.Instance.musicSource;
        return string.Format(CultureInfo.InvariantCulture, "{0} | score {1} | coins {2} | ink {3:F2} | ball {4} | open: {5} | music {6}",
            ui.gameState, ScoreManager.Instance.scoreLabel.text, CoinManager.Instance.coinText.text, InkManager.Instance.currentVolume,
            ballText, string.Join(" ", menus.Where(o => o.activeInHierarchy).Select(o => o.name)), music.isPlaying && !music.mute ? "on" : "off");
    }
}
