// Starts the three server stand-ins (game logic, pay, asset) at the addresses of the game's
// settings file (Resources/Settings.json), until the process is stopped.
using System;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        GameConfigManager config = Utility.Singleton<GameConfigManager>.Instance;
        new LogicServer().Start(new Uri(config.logicServer).Port);
        new PayServer().Start(new Uri(config.payServer).Port);
        new AssetServer().Start(new Uri(config.assetServer).Port);
        Console.WriteLine("Servers: logic " + config.logicServer + ", pay " + config.payServer + ", assets " + config.assetServer);
        Thread.Sleep(Timeout.Infinite);
    }
}
