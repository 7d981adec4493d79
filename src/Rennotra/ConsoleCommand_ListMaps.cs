using System;
using UnityEngine.SceneManagement;

namespace Rennotra
{
public class ConsoleCommand_ListMaps : ConsoleCommand
{
    public override void Execute(string inputTxt)
    {
        // Matching is exact and case-sensitive, so any spelling not listed here is not recognised.
        name = new string[]{"list scenes", "list all scenes", "list maps", "list all maps", "all scenes", "all maps", "list scenes", "list maps"};

        if(!CanExecute(inputTxt))
            return;

        // Every scene in the build settings, loaded or not, by the name in its path.
        for(int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            var sceneName = System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            Console.Log(sceneName);
        }

        Console.instance.tempConsoleOutput = "All scenes listed";
    }
}
}
