using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

// The host's part: runs frames in real time until Application.Quit; each key pressed in the
// terminal is held for one frame, Enter clicks the Start button and X the Exit button.
var (game, start, exit) = Scene.Build();
var clock = Stopwatch.StartNew();
Console.Clear();
Console.CursorVisible = false;
while (!Engine.Quitted)
{
    var held = new List<KeyCode>();
    while (Console.KeyAvailable)
    {
        var key = Console.ReadKey(true).Key;
        if (key == ConsoleKey.Enter)
            Engine.Click(start.gameObject);
        else if (key == ConsoleKey.X)
            Engine.Click(exit.gameObject);
        else if (Enum.TryParse(key.ToString(), out KeyCode code) && Enum.IsDefined(code))
            held.Add(code);
    }
    Engine.Frame((float)clock.Elapsed.TotalSeconds, held.ToArray());
    clock.Restart();
    Console.SetCursorPosition(0, 0);
    Console.Write(Board(game));
    Thread.Sleep(30);
}
Console.CursorVisible = true;

// Every sprite on or off, grouped as on the handheld; the right chutes roll toward the middle.
static string Board(GameController game)
{
    var player = game.Player;
    var eggs = game.EggRows;
    string On(GameObject sprite, string mark) => sprite.activeSelf ? mark : new string('.', mark.Length);
    string Row(IEnumerable<GameObject> sprites, string mark) => string.Join(" ", sprites.Select(o => On(o, mark)));
    return string.Join(Environment.NewLine,
        $" score {game.ScoreText.text,-6} misses {Row(game.Lives.Objects, "x")}   spike {On(game.Spike, "^")}",
        "",
        $" Q  {Row(eggs[0].Objects, "o")} {On(player.BucketA, "[U]")}    {On(player.BucketC, "[U]")} {Row(Enumerable.Reverse(eggs[2].Objects), "o")}  W",
        $" A  {Row(eggs[1].Objects, "o")} {On(player.BucketB, "[U]")}    {On(player.BucketD, "[U]")} {Row(Enumerable.Reverse(eggs[3].Objects), "o")}  S",
        $"                 {On(player.TwiA, "<")}        {On(player.TwiB, ">")}",
        $" shell {On(game.Shell[0], "*")}  {Row(game.ChickenRows[0].Objects, "c")}    {Row(game.ChickenRows[1].Objects, "c")}  {On(game.Shell[1], "*")} shell",
        "",
        " Q A W S or arrows: bucket   Enter: start   Esc or X: exit",
        "");
}
