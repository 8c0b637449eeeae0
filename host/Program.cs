// The engine's part for the game: the start object, frames of 1/60 s, and one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

const float FrameTime = 1f / 60f;

// As the scene would: a root object with the start component.
new GameObject("Main").AddComponent<Main>();

string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length > 0 && !Run(words))
            break;
    }
    catch (Exception e)
    {
        // As in Unity, a fault in a handler is logged and the game goes on.
        Debug.LogException(e);
    }
}

// One command; false at quit.
static bool Run(string[] words)
{
    // A PATH may hold spaces ("Stage Scroll"): it is every word after the command (but a trailing VALUE).
    string rest = string.Join(" ", words, 1, words.Length - 1);
    switch (words[0])
    {
        case "wait":
            for (int n = (int)Math.Round(Number(words[1]) / FrameTime); n > 0 && !Application.quitRequested; n--)
                Frame();
            break;
        case "click":
            Click(rest);
            break;
        case "aim":
            Aim(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1]));
            break;
        case "release":
            if (Find(rest) is GameObject released)
            {
                Trigger(released, EventTriggerType.PointerUp);
                Frame();
            }
            break;
        case "touch":
        case "drag":
        case "lift":
            Input.Set(new Vector3(Number(words[1]), Number(words[2]), 0f), words[0] == "touch", words[0] != "lift", words[0] == "lift");
            Frame();
            break;
        case "back":
            Input.Set(Input.mousePosition, false, false, false, KeyCode.Escape);
            Frame();
            break;
        case "show":
            foreach (GameObject root in EngineLoop.RootObjects)
                Show(root.transform, root.name);
            break;
        case "quit":
            return false;
        default:
            Console.WriteLine("unknown command: " + words[0]);
            break;
    }
    return true;
}

static float Number(string text)
{
    return float.Parse(text, CultureInfo.InvariantCulture);
}

static void Frame()
{
    EngineLoop.Frame(FrameTime);
    Input.Clear();
}

static GameObject Find(string path)
{
    GameObject found = GameObject.Find(path);
    if (found == null)
        Console.WriteLine("no such object: " + path);
    return found;
}

static void Click(string path)
{
    Button button = Find(path)?.GetComponent<Button>();
    if (button == null || !button.interactable)
    {
        Console.WriteLine(path + (button == null ? " has no button" : " is not interactable"));
        return;
    }
    button.onClick.Invoke();
    Frame();
}

// The pointer moves onto the scrollbar, which then takes the value.
static void Aim(string path, float value)
{
    Scrollbar bar = Find(path)?.GetComponent<Scrollbar>();
    if (bar == null)
    {
        Console.WriteLine(path + " has no scrollbar");
        return;
    }
    Input.Set(Camera.main.WorldToScreenPoint(bar.transform.position), false, false, false);
    Trigger(bar.gameObject, EventTriggerType.PointerEnter);
    bar.value = value;
    Frame();
}

static void Trigger(GameObject target, EventTriggerType type)
{
    EventTrigger trigger = target.GetComponent<EventTrigger>();
    if (trigger == null)
        return;
    foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
    {
        if (entry.eventID == type)
            entry.callback.Invoke(new BaseEventData(null));
    }
}

// Every active text and button, in hierarchy order.
static void Show(Transform t, string path)
{
    if (!t.gameObject.activeInHierarchy)
        return;
    Text text = t.GetComponent<Text>();
    TextMesh mesh = t.GetComponent<TextMesh>();
    Button button = t.GetComponent<Button>();
    if (text != null && text.enabled)
        Console.WriteLine(path + " = \"" + text.text + "\"");
    if (mesh != null)
        Console.WriteLine(path + " = \"" + mesh.text + "\"");
    if (button != null)
        Console.WriteLine(path + (button.interactable ? " [button]" : " [button, off]"));
    for (int i = 0; i < t.childCount; i++)
        Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
}
