// The start: it plays the Unity player's part. It creates Evledex4Unity.Instance as the game's first script does,
// then reads one command a line from standard input and runs one frame after each:
//   Type.Method a|b|c   touch X Y   wait S
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Evledex4Unity facade = Evledex4Unity.Instance;
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (' ', 2);
			try {
				if (words [0] == "touch") {
					float[] xy = words [1].Split (' ').Select (Number).ToArray ();
					Engine.Touch (xy [0], xy [1]);
				} else if (words [0] == "wait") {
					Engine.Wait (Number (words [1]));
				} else if (words [0] != "") {
					Call (words [0], words.Length > 1 ? words [1].Split ('|') : new string [0]);
				}
			} catch (Exception e) {
				Debug.Log ("+++ " + line + ": " + (e.InnerException ?? e).Message);
			}
			Engine.Frame ();
		}
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	// Method on Type.Instance, or on the object of that type in the scene; delegates get an action that logs its call
	static void Call (string command, string[] args)
	{
		string[] names = command.Split ('.');
		if (names [1] == "handleResult") {
			throw new InvalidOperationException ("handleResult is the SDKs' alone");
		}
		Type type = typeof (Evledex4Unity).Assembly.GetType (names [0]);
		PropertyInfo instance = type.GetProperty ("Instance");
		object target = (instance == null ? null : instance.GetValue (null)) ?? UnityEngine.Object.FindObjectOfType (type);
		MethodInfo method = type.GetMethods ().First (m => m.Name == names [1] && m.GetParameters ().Count (p => !IsDelegate (p)) == args.Length);
		int next = 0;
		object[] values = method.GetParameters ().Select (p => Value (p, IsDelegate (p) ? null : args [next++])).ToArray ();
		object result = method.Invoke (target, values);
		if (method.ReturnType != typeof (void)) {
			Debug.Log ("+++ " + command + " returned " + result);
		}
	}

	static bool IsDelegate (ParameterInfo parameter)
	{
		return typeof (Delegate).IsAssignableFrom (parameter.ParameterType);
	}

	static object Value (ParameterInfo parameter, string arg)
	{
		if (parameter.ParameterType == typeof (Action)) {
			return (Action)(() => Debug.Log ("+++ " + parameter.Name + " called"));
		}
		if (parameter.ParameterType == typeof (Action<string>)) {
			return (Action<string>)(s => Debug.Log ("+++ " + parameter.Name + " called with " + s));
		}
		if (parameter.ParameterType == typeof (string[])) {
			return arg.Split (',');
		}
		if (parameter.ParameterType == typeof (GameObject)) {
			return GameObject.Find (arg);
		}
		return Convert.ChangeType (arg, parameter.ParameterType, CultureInfo.InvariantCulture);
	}
}
