/*
 * Redraws the startup ASCII art when the input is exactly "title", then sets the temporary console
 * output to the string "null".
 */
using System;

namespace Rennotra
{
public class ConsoleCommand_Title : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"title"};
        if(!CanExecute(inputTxt))
            return;

        Console.instance.DrawStartupASCIIArt();
        Console.instance.tempConsoleOutput = "null";
    }
}
}
