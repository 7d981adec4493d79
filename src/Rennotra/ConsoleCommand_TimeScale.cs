/*
 * Sets Time.timeScale from input that starts with "time scale " or "time speed ".
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Rennotra
{
public class ConsoleCommand_TimeScale : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"time scale", "time speed"};

        if(!CanExecute(inputTxt, true))
            return;
        
        // Both prefixes are ten characters plus a space, so Remove(0,11) turns "time speed 0.5"
        // into "0.5" for float.Parse.
        var userInput = inputTxt.Remove(0,11);
        Time.timeScale = float.Parse(userInput);

        Console.instance.tempConsoleOutput = "Time scale set to " + Console.colorVariable + userInput + Console.endFormat;
    }
}
}
