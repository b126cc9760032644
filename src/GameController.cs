/*
 * Runs the egg-catching game on a timer. Each interval advances a state machine that waits, steps
 * the falling eggs one sprite along their rows, or plays a chicken animation after a miss. An egg
 * that reaches the end of its row is caught when Player.Direction equals its row index, which
 * raises the score and the difficulty. Otherwise Lives gains one, and the remaining eggs are
 * cleared once the animation ends. Init resets this state for a new round, and ShowAll lights
 * every sprite with player input off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public Player Player;
    public SpritesRow[] EggRows;
    public SpritesRow[] ChickenRows;
    public GameObject[] Shell;
    public Lives Lives;
    public Text ScoreText;
    public GameObject Spike;

    /// <summary>
    /// Tracks one falling egg by its row and sprite index; the constructor shows sprite 0, so the
    /// egg appears at once.
    /// </summary>
    class Egg
    {
        public SpritesRow Row;
        public int Place;

        public Egg(SpritesRow row)
        {
            Row = row;
            Place = 0;
            Row.ShowSprite(Place);
        }
        /// <summary>
        /// Hides the current sprite and advances, returning false once Place passes the last sprite
        /// and leaving nothing shown; on a 5-sprite row the fifth call returns false.
        /// </summary>
        public bool Move()
        {
            Row.HideSprite(Place);
            Place++;
            if (Place >= Row.Objects.Length)
                return false;
            else
            {
                Row.ShowSprite(Place);
                return true;
            }
        }
        /// <summary>
        /// Hides only the current sprite, for eggs dropped before finishing their row.
        /// </summary>
        public void Delete()
        {
            Row.HideSprite(Place);
        }
    }

    List<Egg> _eggs = new List<Egg>();
    /// <summary>
    /// Caught-egg count, used both as the displayed score and as the input to UpdateDifficulty.
    /// </summary>
    int _catchedEggs = 0;
    int _maxEggCount;

    enum State
    {
        Wait,
        Move,
        LoseLife,
        Stop
    }
    State _state;
    /// <summary>
    /// Index into _eggs of the next egg to step during Move; one egg moves per interval.
    /// </summary>
    int CurrentEgg;
    /// <summary>
    /// Row and sprite index of the chicken animation played in LoseLife.
    /// </summary>
    SpritesRow _currentChickenRow;
    int _chickenNum;
    float _spikeTimer = 0;
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Hides every sprite first, then re-enables input, clears eggs, and resets score, misses and
    /// difficulty.
    /// </summary>
    public void Init()
    {
        SetActive(false);
        Player.enabled = true;
        foreach (Egg egg in _eggs)
            egg.Delete();
        _eggs.Clear();
        Player.SetDirection(0);
        _catchedEggs = 0;
        UpdateDifficulty();
        Spike.SetActive(true);
        UpdateSpike();
        Lives.SetCount(0);
        ScoreText.text = "0";
        // The first move comes three ticks after a reset, for example 0.6 s at the starting tick
        // of 0.2.
        _interval = _tick * 3;
        _state = State.Wait;
        foreach (GameObject shell in Shell)
            shell.SetActive(false);
        Spike.SetActive(true);
    }
    /// <summary>
    /// Disabling Player stops its Update from changing the buckets while everything is lit.
    /// </summary>
    public void ShowAll()
    {
        Player.enabled = false;
        SetActive(true);
    }
    /// <summary>
    /// Switches all the game's sprites together, including buckets, figures and lives, but not
    /// Spike.
    /// </summary>
    void SetActive(bool isActive)
    {

        Player.BucketA.SetActive(isActive);
        Player.BucketB.SetActive(isActive);
        Player.BucketC.SetActive(isActive);
        Player.BucketD.SetActive(isActive);
        Player.TwiA.SetActive(isActive);
        Player.TwiB.SetActive(isActive);
        foreach (var row in EggRows)
            foreach (var obj in row.Objects)
                obj.SetActive(isActive);
        foreach (var row in ChickenRows)
            foreach (var obj in row.Objects)
                obj.SetActive(isActive);
        foreach (GameObject shell in Shell)
            shell.SetActive(isActive);
        foreach (GameObject life in Lives.Objects)
            life.SetActive(isActive);


    }
    /// <summary>
    /// _tick is the base step length set by UpdateDifficulty, _interval the wait before the next
    /// state step, and _timer the time accumulated toward it.
    /// </summary>
    float _tick;
    float _interval;
    float _timer;
    void Update()
    {
        _spikeTimer -= Time.deltaTime;
        if (_spikeTimer <= 0)
            UpdateSpike();
        _timer += Time.deltaTime;
        if (_timer < _interval)
            return;
        // Subtracting instead of zeroing keeps leftover time, so a long frame shortens the next
        // wait.
        _timer -= _interval;
        switch (_state)
        {
            // After the wait, the move phase starts from the first egg with one tick per egg.
            case State.Wait:
                _state = State.Move;
                CurrentEgg = 0;
                _interval = _tick;
                break;
            case State.Move:
                if (CurrentEgg < _eggs.Count)
                {
                    // CurrentEgg is not advanced after a removal, because RemoveAt shifts the next
                    // egg into this index.
                    if (!_eggs[CurrentEgg].Move())
                    {
                        Egg egg = _eggs[CurrentEgg];
                        int row = System.Array.IndexOf(EggRows, egg.Row);
                        // The catch test compares the row's index in EggRows with the bucket
                        // direction, so EggRows order must match directions 0 to 3.
                        bool isCatched = Player.Direction == row;
                        _eggs.RemoveAt(CurrentEgg);
                        if (isCatched)
                        {
                            _catchedEggs++;
                            ScoreText.text = _catchedEggs.ToString();
                            UpdateDifficulty();
                        }
                        else
                        {
                            // Lives counts misses upward; the game ends on the third.
                            Lives.SetCount(Lives.CurrentCount + 1);
                            // Rows 0 and 1 play the first chicken row and shell, and rows 2 and 3
                            // play the second.
                            if (row <= 1)
                            {
                                _currentChickenRow = ChickenRows[0];
                                Shell[0].SetActive(true);
                            }
                            else
                            {
                                _currentChickenRow = ChickenRows[1];
                                Shell[1].SetActive(true);
                            }
                            _chickenNum = 0;
                            _currentChickenRow.ShowSprite(_chickenNum);

                            _state = State.LoseLife;
                            _interval = 0.3f;
                        }
                    }
                    else
                        CurrentEgg++;
                }
                else
                {
                    // Once all eggs have moved, the next wait shrinks as eggs increase: at tick
                    // 0.2 with 2 eggs it is 0.8 - 0.4 = 0.4 s.
                    _interval = _tick * 4 - _eggs.Count * _tick;
                    // Integer Random.Range excludes its upper bound, so the roll is 1 to
                    // _maxEggCount - 1; with no eggs one always spawns, since _maxEggCount is at
                    // least 4.
                    if (_eggs.Count < Random.Range(1, _maxEggCount))
                    {
                        // Only rows with no egg still at place 0 or 1 can take a new egg, which
                        // keeps new eggs apart from ones just started.
                        var begEggRows = EggRows.Where(a => _eggs.All(b => b.Row != a || b.Place > 1)).ToList();
                        if (begEggRows.Any())
                            _eggs.Add(new Egg(begEggRows[Random.Range(0, begEggRows.Count)]));
                    }
                    _state = State.Wait;
                }
                break;
            case State.LoseLife:
                // Steps the chicken along its row; after the last sprite, shells and all eggs are
                // cleared and play waits three ticks.
                _currentChickenRow.HideSprite(_chickenNum);
                _chickenNum++;
                if (_chickenNum >= _currentChickenRow.Objects.Length)
                {
                    foreach (GameObject shell in Shell)
                        shell.SetActive(false);
                    foreach (var egg in _eggs)
                        egg.Delete();
                    _eggs.Clear();
                    _state = State.Wait;
                    _interval = _tick * 3;
                    // Deactivating the controller halts its Update until StartButton reactivates
                    // it and calls Init.
                    if (Lives.CurrentCount >= 3)
                        gameObject.SetActive(false);
                }
                else
                    _currentChickenRow.ShowSprite(_chickenNum);
                break;
        }

    }
    /// <summary>
    /// Schedules the next toggle 10 to 20 seconds away and flips Spike's visibility.
    /// </summary>
    void UpdateSpike()
    {
        _spikeTimer = Random.Range(10f, 20f);
        Spike.SetActive(!Spike.activeSelf);
    }
    /// <summary>
    /// Tick drops 0.002 s per catch from 0.2 to a floor of 0.09, reached at 55 catches, and max
    /// eggs rise by one every ten catches; for example, 25 catches give tick 0.15 and max 6.
    /// </summary>
    void UpdateDifficulty()
    {
        _tick = 0.2f - _catchedEggs * 0.002f;
        if (_tick < 0.09f)
            _tick = 0.09f;
        _maxEggCount = 4 + _catchedEggs / 10;
    }
}
