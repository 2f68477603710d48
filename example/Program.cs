// The host program in Unity's place: it loads scene 0, runs about 60 frames a second and turns
// the lines typed on standard input into button presses, mouse input and screen dumps.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // The game's own default address is not on this machine, so the host always sets one.
        CoreNetwork.serverIp = args.Length > 0 ? args[0] : "127.0.0.1";
        Scenes.Register();
        SceneManager.LoadScene(0);

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
            lines.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        for (long frame = 1; ; frame++)
        {
            string line;
            while (lines.TryDequeue(out line))
                if (!Command(line.Trim()))
                    return;
            EngineHost.Step(1f / 60f);
            int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }

    /// <summary>
    /// One typed line: a button's name, "down x y" or "up x y" for mouse button 0 at a screen
    /// point, "screen", or "quit". False ends the program.
    /// </summary>
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        if (words[0] == "quit")
            return false;
        if (words[0] == "screen")
            Console.Write(Screen());
        else if ((words[0] == "down" || words[0] == "up") && words.Length == 3)
            Input.SetMouse(words[0] == "down", new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
        else if (!Press(words[0]))
            Console.WriteLine("no button " + words[0] + " on screen");
        return true;
    }

    public static bool Press(string name)
    {
        foreach (UIButton button in Object.FindObjectsOfType<UIButton>())
        {
            if (button.name == name && button.gameObject.activeInHierarchy)
            {
                button.Press();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// What a player would see now: every shown object that draws something, by its path.
    /// </summary>
    public static string Screen()
    {
        string text = "scene " + SceneManager.GetActiveScene().buildIndex + "\n";
        foreach (Transform node in Object.FindObjectsOfType<Transform>())
            if (node.parent == null)
                text += Describe(node, "");
        return text;
    }

    static string Describe(Transform node, string path)
    {
        if (!node.gameObject.activeSelf)
            return "";
        path += node.name;
        string shown = "";
        UILabel label = node.GetComponent<UILabel>();
        if (label != null)
            shown += " \"" + label.text + "\"";
        UISprite sprite = node.GetComponent<UISprite>();
        if (sprite != null)
            shown += " sprite " + sprite.spriteName + " " + Hex(sprite.color);
        UI2DSprite picture = node.GetComponent<UI2DSprite>();
        if (picture != null)
            shown += " " + picture.sprite2D.name + " alpha " + picture.alpha.ToString("0.00");
        UIButton button = node.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
            shown += " (disabled)";
        SpriteRenderer renderer = node.GetComponent<SpriteRenderer>();
        if (renderer != null)
            shown += " sprite " + (renderer.sprite != null ? renderer.sprite.name : "") + " " + Hex(renderer.color) + " at " + node.position;
        Image image = node.GetComponent<Image>();
        if (image != null)
            shown += " fill " + image.fillAmount.ToString("0.00");
        CharacterControl character = node.GetComponent<CharacterControl>();
        if (character != null)
            shown += " seat " + character.playerStatus.player + " at " + node.position + (character.characterGroup.activeSelf ? " shown" : " hidden");
        TraceCamera camera = node.GetComponent<TraceCamera>();
        if (camera != null)
            shown += " at " + node.position;
        foreach (AudioSource source in node.gameObject.GetComponents<AudioSource>())
            if (source.isPlaying)
                shown += " playing " + source.clip.name + " volume " + source.volume.ToString("0.00");
        string text = shown.Length > 0 ? path + ":" + shown + "\n" : "";
        foreach (Transform child in node)
            text += Describe(child, path + "/");
        return text;
    }

    static string Hex(Color color)
    {
        Color32 c = color;
        return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
}
