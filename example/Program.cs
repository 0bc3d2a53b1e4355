// The start: plays Unity's part. Registers the scenes and prefabs, loads the first scene, then runs frames and
// reads commands from standard input: "click <object name>", "frames <n>", "quit". Debug.Log goes to standard output.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] command = line.Trim().Split(new[] { ' ' }, 2);
            switch (command[0])
            {
                case "click":
                    Console.WriteLine(Click(command.Length > 1 ? command[1] : string.Empty) ? "clicked " + command[1] : "no button to click: " + line);
                    break;
                case "frames":
                    Host.Run(int.Parse(command[1]));
                    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click <object name>, frames <n>, quit");
                    break;
            }
        }
    }

    /// <summary>Invokes the Button of the active object with that name, as a player's tap would.</summary>
    public static bool Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
        if (button == null)
            return false;
        button.onClick.Invoke();
        return true;
    }
}
