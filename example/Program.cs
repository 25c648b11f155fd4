/*
 * Sends engine logging to standard error, loads the scene, and runs commands from standard input
 * against it.
 */
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            EngineHost.Log = Console.Error;
            var scene = ZooScene.Load();
            new Commands(scene, Console.Out).Run(Console.In);
        }
    }
}
