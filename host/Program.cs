/*
 * Registers every scene builder, loads the splash scene and runs one engine frame, then reads
 * console commands unless that frame quit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("Splash");
            Engine.Frame();
            if (!Engine.HasQuit) Commands.Run(Console.In, Console.Out);
        }
    }
}
