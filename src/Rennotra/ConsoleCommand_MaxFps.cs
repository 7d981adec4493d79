/*
 * Sets Application.targetFrameRate from input of the form "max fps N".
 */
using System;
using UnityEngine;

namespace Rennotra
{
public class ConsoleCommand_MaxFps : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"max fps"};

        if(!CanExecute(inputTxt, true))
            return;
            
        // Remove(0,8) strips "max fps " (seven characters plus the space), so "max fps 60" leaves
        // "60". int.Parse throws on text that is not a whole number.
        var userFps = inputTxt.Remove(0,8);
        Application.targetFrameRate = int.Parse(userFps);
        Console.instance.tempConsoleOutput = "Max FPS set to " + userFps;
    }
}
}
