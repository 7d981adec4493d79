/*
 * Clears the console history when the input is exactly "cls" or "clr", then sets the temporary
 * output to the string "null".
 */
using System;

namespace Rennotra
{
public class ConsoleCommand_Cls : Rennotra.ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        this.name = new string[]{"cls", "clr"};

        if(!this.CanExecute(inputTxt))
            return;

        Console.instance.ClearConsoleHistory();
        Console.instance.tempConsoleOutput = "null";
    }
}
}
