/*
 * What the host does in place of a player's touches: it launches the game, calls a scene object's
 * public method as a button's persistent call does, taps a button, waits, rides the player's bike
 * to its next checkpoint, and shows the screen and the prefs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

public static class Host
{
    static GameObject ridden;
    static int nextCheckpoint;

    public static void Launch(string prefsFile)
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Launch(prefsFile);
        // The splash animation calls LoadNextScene as it starts.
        Object.FindObjectOfType<LoadScene>().LoadNextScene();
    }

    // Calls "Method" or "Component.Method" on an active object, with the arguments converted to
    // the method's parameter types (numbers, true/false, text, or the name of an object).
    public static void Call(string objectName, string method, params string[] args)
    {
        GameObject go = Find(objectName);
        string[] parts = method.Split('.');
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (parts.Length == 2 && mb.GetType().Name != parts[0])
            {
                continue;
            }
            MethodInfo info = mb.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[parts.Length - 1] && m.GetParameters().Length == args.Length);
            if (info != null)
            {
                object[] values = info.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                try
                {
                    info.Invoke(mb, values);
                }
                catch (TargetInvocationException e)
                {
                    Engine.Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                }
                return;
            }
        }
        throw new ArgumentException(objectName + " has no " + method + " taking " + args.Length + " arguments");
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static GameObject Find(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + objectName);
        }
        return go;
    }

    // A tap on a button runs what was added to its onClick.
    public static void Click(string objectName)
    {
        Find(objectName).GetComponent<Button>().onClick.Invoke();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    // Steers and throttles the player's bike towards its next checkpoint until it gets there, as a
    // player tilting the phone would. False when it did not get there within the time.
    public static bool Ride(float timeout = 30f)
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null)
        {
            return false;
        }
        if (player != ridden)
        {
            ridden = player;
            nextCheckpoint = 0;
        }
        DirectionController direction = player.GetComponent<DirectionController>();
        GameObject target = direction.waypoints[nextCheckpoint % direction.waypoints.Length];
        float reach = target.GetComponent<Collider>().radius;
        bool reached = false;
        for (float t = 0; t < timeout && !reached && !Engine.QuitRequested; t += Engine.Step)
        {
            Vector3 local = player.transform.InverseTransformPoint(target.transform.position);
            Engine.SetAxis("Horizontal", Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / 20f, -1f, 1f));
            Engine.SetAxis("Vertical", 1f);
            Engine.Frame();
            reached = Vector3.Distance(player.transform.position, target.transform.position) < reach;
        }
        Engine.SetAxis("Horizontal", 0f);
        Engine.SetAxis("Vertical", 0f);
        if (reached)
        {
            nextCheckpoint++;
        }
        return reached;
    }

    // The active objects of the screen with their texts, and the world's active objects by name.
    public static string Screen()
    {
        StringBuilder text = new StringBuilder("== " + Engine.SceneName + " (time " + Time.time.ToString("0.00") + " s, time scale " + Time.timeScale + ")\n");
        GameObject[] roots = Engine.Roots().Where(go => go.activeSelf).ToArray();
        foreach (GameObject root in roots.Where(go => go.transform is RectTransform))
        {
            Describe(root, "", text);
        }
        text.Append("world: " + string.Join(", ", roots.Where(go => !(go.transform is RectTransform)).Select(go => go.name)));
        return text.ToString();
    }

    static void Describe(GameObject go, string indent, StringBuilder text)
    {
        text.Append(indent + go.name);
        Text label = go.GetComponent<Text>();
        if (label != null)
        {
            text.Append(": \"" + label.text + "\"");
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            text.Append(" [" + image.sprite.name + "]");
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // A button shows with its label.
            text.Append(" <button \"" + go.GetComponentInChildren<Text>().text + "\"" + (button.interactable ? "" : ", not interactable") + (button == Button.selected ? ", selected" : "") + ">");
        }
        text.Append("\n");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf && !(button != null && child.name == "Label"))
            {
                Describe(child, indent + "  ", text);
            }
        }
    }

    public static string Prefs()
    {
        return string.Join("\n", Engine.Prefs().Select(p => p.Key + " = " + p.Value));
    }
}
