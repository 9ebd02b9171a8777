using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the player as the start command does, with standard output captured; the engine is one
/// per process, so tests run one at a time.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    private readonly TextWriter m_console = Console.Out;
    private readonly StringWriter m_output = new StringWriter();
    protected readonly Player player = new Player();

    protected PlayerTest()
    {
        Console.SetOut(m_output);
    }

    protected string Output { get { return m_output.ToString(); } }

    protected void Boot(string scene = "main_menu", string device = Player.DEFAULT_DEVICE)
    {
        player.Boot(scene, device);
    }

    /// <summary>Runs the player's commands, one a line.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            player.Run(command);
        }
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
    }
}
