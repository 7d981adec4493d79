/*
 * Reloads the active scene by its name when the input is exactly "reset" or "restart". It reports
 * that name in the console output and sets Time.timeScale back to 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Rennotra
{
public class ConsoleCommand_ResetMap : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"reset", "restart"};

        if(!CanExecute(inputTxt))
            return;
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Console.instance.tempConsoleOutput = "Map " + Console.colorVariable + SceneManager.GetActiveScene().name + Console.endFormat + " restarted";
        Time.timeScale = 1;
    }
}
}
