/*
 * Creates a fresh scene: a Player with its four bucket sprites and two Twi sprites, three life
 * sprites, a Spike, and a GameController that holds them with four five-sprite egg rows, two
 * four-sprite chicken rows, two shell sprites and a score Text. It also makes Start and Exit
 * buttons pointed at that controller, and returns the controller and both buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's objects as the editor would wire them, each sprite its own GameObject.
/// </summary>
public static class Scene
{
    public static (GameController Game, StartButton Start, ExitButton Exit) Build()
    {
        // Must come first: every GameObject registers itself with the engine when made, so
        // clearing first leaves only this scene's objects for frames to step.
        Engine.NewScene();
        var player = new GameObject().AddComponent<Player>();
        player.BucketA = new GameObject();
        player.BucketB = new GameObject();
        player.BucketC = new GameObject();
        player.BucketD = new GameObject();
        player.TwiA = new GameObject();
        player.TwiB = new GameObject();
        var lives = new GameObject().AddComponent<Lives>();
        // Three sprites; the tests count the active ones as misses.
        lives.Objects = Sprites(3);
        var spike = new GameObject();
        spike.AddComponent<Spike>();

        var game = new GameObject().AddComponent<GameController>();
        game.Player = player;
        // In the order of Player's directions: upper left, lower left, upper right, lower right.
        game.EggRows = new[] { Row(5), Row(5), Row(5), Row(5) };
        game.ChickenRows = new[] { Row(4), Row(4) };
        game.Shell = Sprites(2);
        game.Lives = lives;
        game.ScoreText = new GameObject().AddComponent<Text>();
        game.Spike = spike;

        var start = new GameObject().AddComponent<StartButton>();
        start._game = game;
        var exit = new GameObject().AddComponent<ExitButton>();
        exit._game = game;
        return (game, start, exit);
    }
    static GameObject[] Sprites(int count) => Enumerable.Range(0, count).Select(_ => new GameObject()).ToArray();
    /// <summary>
    /// One GameObject carrying the row component plus count sprite GameObjects of its own.
    /// </summary>
    static SpritesRow Row(int count)
    {
        var row = new GameObject().AddComponent<SpritesRow>();
        row.Objects = Sprites(count);
        return row;
    }
}
