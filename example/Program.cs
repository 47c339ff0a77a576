// The example host: builds the scene, loads it on the engine stand-in, then turns each typed line into
// what a player does and runs one frame after it. --offline runs the standalone build.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Global.IS_ONLINE = !args.Contains("--offline");
        GameObject root = Scene.Build();
        Engine.Load(root, typeof(MainPageControl).Assembly);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(root, line);
            Engine.Frame();
        }
    }

    /// <summary> Carries out one typed line, such as "click MainPage OnStudentButton". </summary>
    public static void Play(GameObject root, string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        string argument = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        GameObject target = Find(root, argument);
        GameObject other = Find(root, rest);
        try
        {
            if (words[0] == "wait")
            {
                Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
            }
            else if (words[0] == "add")
            {
                new GameObject(argument).AddComponent(typeof(MainPageControl).Assembly.GetType(argument, true));
            }
            else if (!Commands.Contains(words[0]))
            {
                Console.WriteLine("Unknown line: " + line);
            }
            else if (target == null || (words[0] == "hit" && other == null))
            {
                Console.WriteLine("Unknown object in: " + line);
            }
            else
            {
                Act(words[0], target, other, rest);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Cannot do \"" + line + "\": " + e.Message);
        }
    }

    private static readonly string[] Commands = { "click", "type", "select", "press", "release", "hit", "open", "show" };

    private static void Act(string command, GameObject target, GameObject other, string rest)
    {
        switch (command)
        {
            case "click":
                target.SendMessage(rest);
                break;
            case "type":
                target.GetComponent<InputField>().text = rest;
                break;
            case "select":
                target.GetComponent<Dropdown>().value = int.Parse(rest);
                break;
            case "press":
                target.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
                break;
            case "release":
                target.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                break;
            case "hit":
                target.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
                break;
            case "open":
                target.SetActive(true);
                break;
            case "show":
                RectTransform rect = (RectTransform)target.transform;
                Console.WriteLine(target.name + ": " + (target.activeInHierarchy ? "active" : "inactive") + ", position " + rect.anchoredPosition + ", size " + rect.sizeDelta);
                foreach (GameObject item in Under(target))
                {
                    foreach (Text text in item.transform.GetComponents<Text>().Where(t => t.text.Length > 0))
                    {
                        Console.WriteLine("  " + item.name + " text: " + text.text);
                    }
                    foreach (AudioSource source in item.transform.GetComponents<AudioSource>().Where(s => s.isPlaying))
                    {
                        Console.WriteLine("  " + item.name + " playing: " + source.clip.name);
                    }
                }
                break;
        }
    }

    /// <summary> The object of that name under the root, active or not. </summary>
    public static GameObject Find(GameObject root, string name)
    {
        return Under(root).FirstOrDefault(o => o.name == name);
    }

    private static IEnumerable<GameObject> Under(GameObject gameObject)
    {
        return new[] { gameObject }.Concat(gameObject.transform.Cast<Transform>().SelectMany(t => Under(t.gameObject)));
    }
}
