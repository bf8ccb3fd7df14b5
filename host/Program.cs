// The start: plays the game on the stand-in engine, as the Unity player would. It registers the
// placeholder scenes and assets, loads the first scene (or the one named), runs the frame loop and
// reads the commands from standard input until its end or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadFirstScene(args.Length > 0 ? args[0] : Scenes.First);
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Execute(line, Console.Out);
        }
    }
}
