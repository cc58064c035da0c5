// Plays the host's part: builds the Nest scene, then runs it on the words of each input line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public static class Nest
{
    public static void Main()
    {
        SceneManager.BuildScenes["Nest"] = Build;
        SceneManager.LoadScene("Nest");
        string line;

        // ReadLine gives null at end of input, which ends the loop; each line prints one status
        // line.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Hold(line));
        }
    }

    public static void Build()
    {
        // The bird's event is set here so listeners, such as the one a test adds, have something
        // to attach to.
        Add<BirdBehaviour>("Bird", 0).OnTweet = new TweetEvent();
        Add<BabyBehaviour>("Chick 1", -3);
        Add<BabyBehaviour>("Chick 2", -5);
    }

    public static string Hold(string line)
    {
        string[] words = line.ToLower().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words are lowercased and then capitalized to match button names, so "left 5" holds
        // "Left" and "5".
        string[] held = words.Select(word => char.ToUpper(word[0]) + word[1..]).ToArray();
        // The first word starting with a digit sets the frame count, so "left 5" runs 5 frames;
        // with no such word, one frame runs.
        int frames = words.Where(word => char.IsDigit(word[0])).Select(int.Parse).FirstOrDefault(1);

        for (int frame = 0; frame < frames; frame++)
        {
            Component.Frame(1f / 60, held);
        }

        // Each hopper is reported under its root's name, joined by two spaces, and a root turned
        // to Y = 180 counts as facing left.
        return string.Join("  ", Component.FindObjectsOfType<HopBehaviour>().Select(hopper =>
            $"{hopper.transform.root.name} x={hopper.transform.position.x:F2}"
            + (hopper.transform.root.rotation.Y == 180 ? " facing left" : "")));
    }

    private static T Add<T>(string name, float x) where T : MonoBehaviour, new()
    {
        // Each actor is a named root with a director and a child "Hopper" holding the body and hop
        // behaviour; T is added to the root.
        Transform root = new Transform(name);
        root.AddComponent<PlayableDirector>();
        Transform hopper = new Transform("Hopper", root) { position = new Vector2(x, 0) };
        hopper.AddComponent<Rigidbody2D>();
        hopper.AddComponent<HopBehaviour>();
        return root.AddComponent<T>();
    }
}
