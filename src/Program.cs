using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: registers the scenes, loads the menu and plays standard input line by line on the
/// engine stand-in. After each line one status line stands in for the screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : "PlayerControls");
        Host.Load(0);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                if (!Host.quit)
                    Play(word);
            Console.WriteLine(Status());
        }
    }

    // Name=value holds an axis or button, a key's name presses it, a button's name clicks it and a
    // whole number runs that many frames.
    static void Play(string word)
    {
        string[] pair = word.Split('=');
        if (pair.Length == 2 && float.TryParse(pair[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value))
            Host.axes[pair[0]] = value;
        else if (int.TryParse(word, out int frames))
            Host.Run(frames);
        else if (Enum.TryParse(word, out KeyCode key))
            Host.Press(key);
        else if (Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == word) is Button button)
            button.onClick();
        else
            Console.WriteLine("Unknown word: " + word);
    }

    // Game time, scene, the active texts and images, and the tagged objects nearest the camera.
    static string Status()
    {
        Vector3 eye = Object.FindObjectOfType<CameraFollow>()?.transform.position ?? Vector3.zero;
        var parts = Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + " " + t.text)
            .Concat(Object.FindObjectsOfType<Image>().Select(i => i.gameObject.name + " " + FormattableString.Invariant($"{i.fillAmount:0.00}")))
            .Concat(Object.FindObjectsOfType<Transform>().Where(t => !t.CompareTag("Untagged"))
                .OrderBy(t => Vector3.Distance(t.position, eye)).Take(5).Select(t => t.tag + " " + t.position));
        return FormattableString.Invariant($"t={Time.time:0.00} scene={Host.scene} | ") + string.Join(" | ", parts);
    }
}
