/*
 * Toggles the FPS counter when the input is exactly "fps" or "toggle fps".
 */
using System;

namespace Rennotra
{
public class ConsoleCommand_Fps : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        name = new string[]{"toggle fps", "fps"};

        if(!CanExecute(inputTxt))
            return;

        // The current fpsVisible flag decides whether the counter is shown or hidden, and the
        // console output reports the new state.
        if(!Console.instance.fpsVisible)
        {
            Console.instance.DisplayFPS();
            Console.instance.tempConsoleOutput = "FPS counter " + Console.wordEnabled;
        }
        else
        {
            Console.instance.HideFPS();
            Console.instance.tempConsoleOutput = "FPS counter " + Console.wordDisabled;
        }
    }
}
}
