// The host: registers the scenes, loads Launch and feeds typed commands to it until quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
                break;
        }
        PlayerPrefs.Save();
    }
}
