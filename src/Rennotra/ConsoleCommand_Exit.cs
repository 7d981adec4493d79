/*
 * Quits the application when the input exactly matches one of three aliases, after setting a
 * quitting message as the console output.
 */
using System;

namespace Rennotra
{
public class ConsoleCommand_Exit : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"/quit", "quit", "exit"};

        if(!CanExecute(inputTxt))
            return;

        Console.instance.tempConsoleOutput = "Quitting the game...";
        UnityEngine.Application.Quit();
    }
}
}
