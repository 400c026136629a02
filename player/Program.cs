// The start: does the engine's part and no more. It builds the scenes, runs frames of a fixed 1/60 s of game time,
// and reads typed commands, one a line: tap NAME, key NAME, wait SECONDS, show, quit.
using System;
using System.IO;
using System.Linq;
using System.Text;
using LorvaTor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// The environment variable that names the save folder.
    /// </summary>
    public const string SaveFolderVariable = "GAME_SAVE_DIR";

    public static int Main()
    {
        string saveFolder = Environment.GetEnvironmentVariable(SaveFolderVariable);
        if (string.IsNullOrEmpty(saveFolder))
        {
            saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arcade");
        }

        Launch(saveFolder);
        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Execute(line));
        }
        if (!EngineHost.HasQuit)
        {
            Application.Quit();
        }
        return 0;
    }

    /// <summary>
    /// Starts the game as the device would: a fresh engine, the save folder, then build index 0.
    /// </summary>
    public static void Launch(string i_SaveFolder)
    {
        EngineHost.Reset();
        Application.persistentDataPath = i_SaveFolder;
        Application.dataPath = AppContext.BaseDirectory;
        GameScenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs one typed command and returns what it prints.
    /// </summary>
    public static string Execute(string i_Command)
    {
        string[] parts = i_Command.Trim().Split(' ', 2);
        string argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                GameObject target = EngineHost.AllGameObjects.FirstOrDefault(go => go.name == argument && go.activeInHierarchy);
                return target != null && EngineHost.Tap(target) ? "tapped " + argument : "cannot tap " + argument;
            // An argument that cannot be read is answered like an unknown command.
            case "key" when Enum.TryParse(argument, true, out KeyCode key):
                EngineHost.PressKey(key);
                EngineHost.Frame(FrameTime);
                return "key " + argument;
            case "wait" when float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                return "waited " + argument;
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return "quit";
            case "":
                return "";
            default:
                return "unknown command: " + i_Command;
        }
    }

    public static void Wait(float i_Seconds)
    {
        for (int frames = Mathf.RoundToInt(i_Seconds / FrameTime); frames > 0 && !EngineHost.HasQuit; frames--)
        {
            EngineHost.Frame(FrameTime);
        }
    }

    /// <summary>
    /// The open screens, every visible Text with its object's name, image fills, and each enabled renderer.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        GameObject[] objects = EngineHost.AllGameObjects.Where(go => go.activeInHierarchy).ToArray();
        text.AppendLine("screens: " + string.Join(", ", objects.Select(go => go.GetComponent<MenuScreenBase>()).Where(screen => screen != null && screen.IsVisible && screen.CanvasGroup.gameObject.activeInHierarchy).Select(screen => screen.name)));
        foreach (GameObject go in objects.Where(IsVisible))
        {
            foreach (Text label in go.GetComponents<Text>())
            {
                text.AppendLine("text " + go.name + ": " + label.text);
            }
            foreach (Image image in go.GetComponents<Image>().Where(image => image.enabled))
            {
                text.AppendLine("image " + go.name + ": fill " + image.fillAmount.ToString("0.00"));
            }
            foreach (Renderer renderer in go.GetComponents<Renderer>().Where(renderer => renderer.enabled))
            {
                Vector3 position = go.transform.position;
                text.AppendFormat("renderer {0}: ({1:0.00}, {2:0.00}, {3:0.00})\n", go.name, position.x, position.y, position.z);
            }
        }
        return text.ToString().TrimEnd();
    }

    private static bool IsVisible(GameObject i_Object)
    {
        for (Transform t = i_Object.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0)
            {
                return false;
            }
        }
        return true;
    }
}
