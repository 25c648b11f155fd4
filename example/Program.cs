using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var scene = ZooScene.Load();
            new Commands(scene, Console.Out).Run(Console.In);
        }
    }
}
