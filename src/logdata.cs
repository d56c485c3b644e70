/*
 * Holds one log message and its stack trace; Init creates it and Show draws both as GUILayout
 * labels, so Show must run inside OnGUI.
 */
using UnityEngine;

public class logdata
{
    public string output = string.Empty;
    public string stack = string.Empty;

    public static logdata Init(string output, string stack)
    {
        logdata item = new logdata();
        item.output = output;
        item.stack = stack;
        return item;
    }

    public void Show()
    {
        GUILayout.Label(output);
        GUILayout.Label(stack);
    }
}
