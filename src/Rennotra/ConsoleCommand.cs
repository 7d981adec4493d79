/*
 * Base for console commands. Each subclass sets its name aliases inside Execute and then calls
 * CanExecute. CanExecute matches the input either exactly or, in prefix mode, as an alias followed
 * by a space.
 */
using UnityEngine;

namespace Rennotra
{
[System.Serializable]
public class ConsoleCommand
{
    public string[] name = new string[0];
    public string variable = string.Empty;
    public virtual void Execute(string inputTxt){}

    public bool CanExecute(string inputTxt, bool startsWith = false)
    {
        if(name.Length == 0)
            return false;
            
        var legit = false;

        foreach(var n in name)
        {
            if(startsWith)
            {
                // In prefix mode, "max fps" matches "max fps 60" but not "max fps" on its own.
                if(inputTxt.StartsWith(n + " "))
                    legit = true;
            }
            else
            {
                if(n == inputTxt)
                    legit = true;
            }
        }

        return legit;
    }
}
}
