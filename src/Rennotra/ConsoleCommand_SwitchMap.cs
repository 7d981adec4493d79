/*
 * Loads the scene named after a leading "map " and resets Time.timeScale to 1 before loading.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Rennotra
{
public class ConsoleCommand_SwitchMap : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"map" };

        if(!CanExecute(inputTxt, true))
            return;

        // Remove(0,4) drops "map ", so "map Level2" passes "Level2" to LoadScene.
        var destination = inputTxt.Remove(0,4);

        Time.timeScale = 1;
        SceneManager.LoadScene(destination);

        Console.instance.tempConsoleOutput = "null";
    }
}
}
