/*
 * Turns one console line into an action on the running game: Run splits the line into words and
 * dispatches on the first one. click and type act on an active object found through Host, and
 * screen lists the scene and the texts Host reports. call invokes an instance method on a live
 * script, and send invokes a static RequestDataModel builder and sends its JSON over the UDP
 * connection. Call and Send share Pick, which chooses a method by name and argument count, and
 * Convert, which turns the string arguments into that method's parameter types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's console: each line is one command, run between frames.
/// </summary>
public static class Commands
{
    public const string Help = "screen | click NAME | type NAME TEXT | call Script.Method [args] | send Builder [args] | wait SECONDS | quit";

    /// <summary>Runs one command (not wait or quit, which the frame loop handles) and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Runs of spaces count as one separator, so "click  Name" works; nothing is quoted, so a
        // name or argument can't contain a space.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "screen":
                return Screen();
            case "click":
                Host.Click(Find(args[0]));
                return string.Empty;
            case "type":
                // The text is the words after the name, rejoined with single spaces: "type Box a
                // b" sets "a b".
                Find(args[0]).GetComponent<InputField>().text = string.Join(" ", args.Skip(1));
                return string.Empty;
            case "call":
                return Call(args[0], args.Skip(1).ToArray());
            case "send":
                return Send(args[0], args.Skip(1).ToArray());
            default:
                return "unknown command; " + Help;
        }
    }

    public static string Screen()
    {
        StringBuilder text = new StringBuilder("scene: " + Host.ActiveScene);
        foreach (string shown in Host.ScreenTexts())
        {
            text.Append('\n').Append(shown);
        }
        return text.ToString();
    }

    static GameObject Find(string name)
    {
        GameObject found = Host.FindActive(name);
        if (found == null) throw new ArgumentException("no active object named " + name);
        return found;
    }

    /// <summary>Calls a public method of the first active script of that type, as a button's OnClick would.</summary>
    static string Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        foreach (GameObject go in Host.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
            {
                // GetComponentsInChildren also returns scripts on child objects; this keeps only
                // those on go itself, which the outer loop visits anyway, and compares the type's
                // short name without namespace.
                if (script.gameObject != go || script.GetType().Name != parts[0]) continue;
                MethodInfo method = Pick(script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance), parts[1], args.Length);
                // Invoke wraps a thrown exception in TargetInvocationException; the frame loop in
                // Program prints its InnerException message.
                object result = method.Invoke(script, Convert(method, args));
                return result == null ? string.Empty : result.ToString();
            }
        }
        throw new ArgumentException("no active script " + parts[0]);
    }

    /// <summary>Sends the message a RequestDataModel builder makes, in place of the screens that are not in this code.</summary>
    static string Send(string builder, string[] args)
    {
        MethodInfo method = Pick(typeof(RequestDataModel).GetMethods(BindingFlags.Public | BindingFlags.Static), builder, args.Length);
        JSONObject message = (JSONObject)method.Invoke(null, Convert(method, args));
        UDPConnection.getInstance().sendRequest(message);
        return "sent " + message;
    }

    static MethodInfo Pick(MethodInfo[] methods, string name, int count)
    {
        // Only name and count are matched, not parameter types; among overloads with the same
        // count, whichever GetMethods lists first wins.
        MethodInfo method = methods.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
        if (method == null) throw new ArgumentException("no method " + name + " with " + count + " arguments");
        return method;
    }

    static object[] Convert(MethodInfo method, string[] args)
    {
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            // Pick has matched the parameter count to args.Length, so parameters[i] exists; the
            // invariant culture makes "1.5" a double whatever the machine's locale.
            values[i] = System.Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        }
        return values;
    }
}
