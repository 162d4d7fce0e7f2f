using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One engine, one console: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scenes the example registers in the engine stand-in with fixed steps, and reads what it prints.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Length of every simulated frame in seconds, so Run(1) advances 20 frames.
    /// </summary>
    protected const float Step = 0.05f;
    protected readonly StringWriter printed = new StringWriter();
    /// <summary>
    /// The real console is captured by the field initializer, before the constructor redirects
    /// output, so Dispose can restore it.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    protected Play()
    {
        Scenes.Register();
        Console.SetOut(printed);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Run(float seconds)
    {
        // The frame count is seconds / Step rounded to the nearest whole number. For example,
        // Run(2.2f) runs 44 frames and Run(3.4f) runs 68. Rounding stops a float quotient such as
        // 2.999 from losing a frame.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
        {
            Engine.Frame(Step);
        }
    }

    protected static MenuController Menu()
    {
        // LoadScene only records the index, and the load happens at the end of a frame. The two
        // frames let the menu appear and update before Find looks for it.
        SceneManager.LoadScene(0);
        Run(2 * Step);
        return GameObject.Find("Menu").GetComponent<MenuController>();
    }

    /// <summary>
    /// Chooses on the menu and plays, up to the first frame of the game scene.
    /// </summary>
    protected static GameController NewGame(int mode, int difficulty)
    {
        // PlayerPrefs lives as long as the process, so a Restart value left by an earlier test is
        // cleared first.
        PlayerPrefs.SetInt("Restart", 0);
        MenuController menu = Menu();
        menu.SetMode(mode);
        menu.SetDifficulty(difficulty);
        // The first test expects these image choices to show as sprites Piece3 and Piece4.
        menu.SetPlayerImage1(3);
        menu.SetPlayerImage2(4);
        menu.Play();
        Run(2 * Step);
        return GameObject.Find("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// Seeds the engine's Random so that the next four rolls of a die satisfy want.
    /// </summary>
    protected static void Seed(Func<int[], bool> want)
    {
        // Tries seeds 0, 1, 2 and so on, stopping at the first seed whose first four Range(1, 7)
        // draws (each 1 to 6) pass want. The loop never ends if no seed passes. The seed is set
        // again so that the game draws those same four values, which holds only if nothing else
        // draws from Random first.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            int[] rolls = { UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7) };
            if (want(rolls))
            {
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }

    protected static void TapDice()
    {
        // The fixed screen point the tests treat as the dice; the tap at (500, 500) elsewhere
        // stands for a tap that misses them.
        Engine.Tap(891, 162);
    }

    protected static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TextMesh>().text;
    }

    protected static string WinText()
    {
        return GameObject.Find("WinScreen/PlayerWin").GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// Starts one of GameController's own coroutines, as its Update does.
    /// </summary>
    protected static void Begin(GameController game, string coroutine, params object[] args)
    {
        // Only non-public instance methods are searched. A misspelt name gives null here, so the
        // Invoke below fails.
        MethodInfo method = typeof(GameController).GetMethod(coroutine, BindingFlags.Instance | BindingFlags.NonPublic);
        game.StartCoroutine((IEnumerator)method.Invoke(game, args));
    }

    protected static void AssertOn(GameController game, GameObject piece, int column, int row)
    {
        // Compares x and y as one tuple so that a failure shows both; columns index xPos, rows
        // index yPos, and z is ignored.
        Assert.Equal((game.xPos[column], game.yPos[row]), (piece.transform.position.x, piece.transform.position.y));
    }

    protected string Printed()
    {
        string text = printed.ToString();
        // Clearing the builder makes the next call return only new output; some tests call Printed
        // just to throw earlier output away.
        printed.GetStringBuilder().Clear();
        return text;
    }
}

public class GameTests : Play
{
    [Fact]
    public void MenuChoicesSetUpTheBoardAndNames()
    {
        GameController game = NewGame(1, 2);
        // Only the board of the chosen difficulty, 2 here, is found.
        Assert.Null(GameObject.Find("Snake_Leader/Difficulty1"));
        Assert.NotNull(GameObject.Find("Snake_Leader/Difficulty2"));
        Assert.Null(GameObject.Find("Snake_Leader/Difficulty3"));
        Assert.Equal(("PLAYER", "COMPUTER"), (Text("Player1Box/name"), Text("Player2Box/name")));
        Assert.Equal("Piece3", game.Player1.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Piece3", GameObject.Find("Player1Box/P1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Piece4", game.Player2.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Piece4", GameObject.Find("Player2Box/P2").GetComponent<SpriteRenderer>().sprite.name);
        AssertOn(game, game.Player1, 0, 0);
        AssertOn(game, game.Player2, 0, 0);

        // A second NewGame in the same test reloads the menu and game, so the names now follow
        // mode 2.
        NewGame(2, 3);
        Assert.NotNull(GameObject.Find("Snake_Leader/Difficulty3"));
        Assert.Equal(("PLAYER 1", "PLAYER 2"), (Text("Player1Box/name"), Text("Player2Box/name")));
    }

    [Fact]
    public void CountdownThenTheHigherOpeningRollStartsAndATieRollsAgain()
    {
        NewGame(2, 1);
        // Draws 0 and 1 are the opening rolls of players 1 and 2; here player 2 rolls higher and
        // must start.
        Seed(r => r[0] < r[1]);
        Run(3.4f);
        // The 3.4 s cover the countdown 3, 2, 1, GO, with each text change printed on its own
        // line. The first line's "[text] " prefix is left out of the match, and carriage returns
        // are removed so that Windows line endings still match.
        Assert.Contains("321: 3\n[text] 321: 2\n[text] 321: 1\n[text] 321: GO\n", Printed().Replace("\r", ""));
        Assert.Null(Text("Timer"));
        Run(6);
        Assert.Equal("PLAYER 2 TURN", Text("playerTurn/text"));
        Assert.Equal("00:00:05", Text("Timer"));

        NewGame(2, 1);
        // The first pair of opening rolls ties; on the second pair player 1 is higher.
        Seed(r => r[0] == r[1] && r[2] > r[3]);
        Run(9);
        Assert.Equal("TIE , ROLL AGAIN", Text("playerTurn/text"));
        Run(5);
        Assert.Equal("PLAYER 1 TURN", Text("playerTurn/text"));
    }

    [Fact]
    public void ATapOnTheDiceRollsAndThePieceWalksToTheGlow()
    {
        GameController game = NewGame(2, 1);
        // Player 1 opens higher, and the third draw, the first roll of play, is a 3.
        Seed(r => r[0] > r[1] && r[2] == 3);
        Run(9);
        // A tap away from the dice must not roll: three seconds later player 1 is still on (0, 0).
        Engine.Tap(500, 500);
        Run(3);
        AssertOn(game, game.Player1, 0, 0);
        Assert.Equal("PLAYER 1 TURN", Text("playerTurn/text"));

        TapDice();
        Run(2.2f);
        Assert.Equal("Dice3", GameObject.Find("DiceRoll").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("3", Text("Player1Box/score"));
        Assert.True(game.glow.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal((game.xPos[3], game.yPos[0]), (game.glow.transform.position.x, game.glow.transform.position.y));
        // Rolling 3 from column 0, the piece takes one square every half second (columns 1, 2 and
        // 3 on row 0), while the glow already marks the target.
        for (int column = 1; column <= 3; column++)
        {
            Run(0.5f);
            AssertOn(game, game.Player1, column, 0);
        }
        // A roll other than a six hands the turn to player 2.
        Run(0.5f);
        Assert.Equal("PLAYER 2 TURN", Text("playerTurn/text"));
        AssertOn(game, game.Player2, 0, 0);
    }

    [Fact]
    public void ASixRollsAgainAndTheTopRowStopsAtTheFinish()
    {
        GameController game = NewGame(2, 1);
        Seed(r => r[0] > r[1]);
        Run(9);
        // Feeds a 6 straight into the dice coroutine, bypassing Random; after walking to column 6,
        // player 1 keeps the turn.
        Begin(game, "DiceAnim", 6);
        Run(6);
        AssertOn(game, game.Player1, 6, 0);
        Assert.Equal("PLAYER 1 TURN", Text("playerTurn/text"));

        // Odd rows run left and climb at column 0; row 8 lies half way between rows 7 and 9.
        Begin(game, "MovePlayer", 1, game.Player1, 0, 7);
        Run(1.5f);
        AssertOn(game, game.Player1, 0, 8);
        Assert.Equal((game.yPos[7] + game.yPos[9]) / 2, game.Player1.transform.position.y);

        Printed();
        // Row 9 runs left, and the finish is column 0. A 5 from column 4 would go past it, so the
        // piece stays where it is, "Can't Move" is printed and no step click plays.
        Begin(game, "MovePlayer", 5, game.Player2, 4, 9);
        Run(3);
        AssertOn(game, game.Player2, 4, 9);
        string moved = Printed();
        Assert.Contains("Can't Move", moved);
        Assert.DoesNotContain("ClickSounds", moved);
    }

    // difficulty, from (column, row), to (column, row); a ladder leads up, a snake down.
    private static readonly int[][] jumps =
    {
        new[] { 1, 4, 0, 3, 6 }, new[] { 1, 9, 3, 7, 7 }, new[] { 1, 0, 3, 1, 5 }, new[] { 1, 5, 7, 6, 9 },
        new[] { 1, 2, 9, 1, 5 }, new[] { 1, 8, 3, 6, 0 }, new[] { 1, 1, 4, 2, 4 },
        new[] { 2, 4, 0, 3, 6 }, new[] { 2, 9, 3, 7, 7 }, new[] { 2, 0, 3, 1, 5 }, new[] { 2, 5, 7, 6, 5 },
        new[] { 2, 2, 9, 1, 5 }, new[] { 2, 8, 3, 6, 0 }, new[] { 2, 5, 8, 6, 6 }, new[] { 2, 4, 3, 3, 3 },
        new[] { 3, 4, 0, 3, 6 }, new[] { 3, 9, 3, 7, 7 }, new[] { 3, 0, 3, 0, 4 }, new[] { 3, 5, 7, 6, 5 },
        new[] { 3, 2, 9, 1, 5 }, new[] { 3, 8, 3, 6, 0 }, new[] { 3, 5, 8, 6, 6 }, new[] { 3, 1, 4, 0, 2 },
        new[] { 3, 4, 3, 2, 1 },
    };

    [Fact]
    public void SnakesAndLaddersOfEachDifficultyMoveThePieceWithTheirSound()
    {
        GameController game = null;
        foreach (int[] jump in jumps)
        {
            // A new game starts only when the difficulty changes; within one board each jump is
            // staged from its own square by Begin.
            if (game == null || PlayerPrefs.GetInt("Difficulty") != jump[0])
            {
                game = NewGame(2, jump[0]);
            }
            Printed();
            Begin(game, "MovePlayer", 1, game.Player1, jump[1], jump[2]);
            Run(1.5f);
            AssertOn(game, game.Player1, jump[3], jump[4]);
            string sounds = Printed();
            // Row where the one-square step lands before any jump. It climbs a row from column 0
            // on an odd row or from column 9 on an even row, and stays on the same row otherwise.
            // For example, (0, 3) steps up to row 4, so its jump to row 5 counts as a ladder; (9,
            // 3) stays on row 3.
            int landedRow = jump[1] == 0 && jump[2] % 2 == 1 || jump[1] == 9 && jump[2] % 2 == 0 ? jump[2] + 1 : jump[2];
            // The ladder sound plays exactly when the piece ends higher than the step landed, and
            // the snake sound exactly when it ends lower.
            Assert.Equal(jump[4] > landedRow, sounds.Contains("[sound] LadderSounds"));
            Assert.Equal(jump[4] < landedRow, sounds.Contains("[sound] SnakeSounds"));
        }
    }

    [Fact]
    public void TheComputerRollsOnItsTurnAndATapThenDoesNothing()
    {
        GameController game = NewGame(1, 1);
        // The computer (player 2 in mode 1) opens higher, and its first roll is not a 6, so the
        // turn comes back to player 1.
        Seed(r => r[0] < r[1] && r[2] != 6);
        Run(8.6f);
        Assert.Equal("PLAYER 2 TURN", Text("playerTurn/text"));
        // A tap during the computer's turn must not roll for player 1, whose piece stays at the
        // start.
        TapDice();
        Run(8);
        Assert.NotEqual(game.xPos[0], game.Player2.transform.position.x);
        AssertOn(game, game.Player1, 0, 0);
        Assert.Equal("PLAYER 1 TURN", Text("playerTurn/text"));
    }

    [Fact]
    public void TwoPlayersTapTheSameDiceAndTheFingerShowsWhenARollIsDue()
    {
        GameController game = NewGame(2, 1);
        // Player 1 opens and rolls 2, then player 2 rolls 4; both players tap the same point.
        Seed(r => r[0] > r[1] && r[2] == 2 && r[3] == 4);
        Run(9);
        // The finger shows while a roll is due, disappears during the roll, and shows again for
        // the next player.
        Assert.NotNull(GameObject.Find("DiceRoll/Finger"));
        TapDice();
        Run(1);
        Assert.Null(GameObject.Find("DiceRoll/Finger"));
        Run(3);
        Assert.NotNull(GameObject.Find("DiceRoll/Finger"));
        Assert.Equal("PLAYER 2 TURN", Text("playerTurn/text"));
        TapDice();
        Run(5);
        AssertOn(game, game.Player1, 2, 0);
        AssertOn(game, game.Player2, 4, 0);
    }

    [Fact]
    public void ReachingTheFinishShowsTheWinAndStopsTheGame()
    {
        GameController game = NewGame(2, 1);
        Run(9);
        Printed();
        // Six squares from column 6 of row 9 end exactly on column 0, the finish.
        Begin(game, "MovePlayer", 6, game.Player1, 6, 9);
        Run(4);
        AssertOn(game, game.Player1, 0, 9);
        Assert.Equal("PLAYER 1 WIN", WinText());
        string shown = Printed();
        Assert.Contains("[sound] WinSounds", shown);
        Assert.Contains("[ad] interstitial shown", shown);
        // The timer text is kept to show that the clock has stopped; the missing dice sound shows
        // that a tap no longer rolls.
        string time = Text("Timer");
        TapDice();
        Run(3);
        Assert.Equal(time, Text("Timer"));
        Assert.DoesNotContain("DiceSounds", Printed());

        // Player 2 finishing afterwards shows its own win text.
        Begin(game, "MovePlayer", 1, game.Player2, 1, 9);
        Run(2);
        Assert.Equal("PLAYER 2 WIN", WinText());
    }

    [Fact]
    public void RestartPlaysAgainAtOnceHomeReturnsToTheMenuAndRateOpensTheStore()
    {
        GameController game = NewGame(2, 3);
        Begin(game, "MovePlayer", 2, game.Player1, 0, 0);
        Run(2);
        // The printed lines show that restarting passes through the menu scene (0) into the game
        // scene (1) with no menu input.
        game.RestartGame();
        Run(3 * Step);
        // The old controller went away with its scene, so the new one has to be found again.
        game = GameObject.Find("GameController").GetComponent<GameController>();
        AssertOn(game, game.Player1, 0, 0);
        Assert.NotNull(GameObject.Find("Snake_Leader/Difficulty3"));
        Assert.Contains("[scene] 0 loaded\n[scene] 1 loaded\n", Printed().Replace("\r", ""));
        game.RateButton();
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Printed());

        game.HomeButton();
        Run(1);
        Assert.Null(GameObject.Find("GameController"));
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void MusicPlaysOnceAndEverySoundFollowsTheSoundPreference()
    {
        // Clears the Sound preference; the first menu then sets it to On.
        PlayerPrefs.SetString("Sound", string.Empty);
        MenuController menu = Menu();
        BGSound music = BGSound.Instance;
        Assert.Equal("On", PlayerPrefs.GetString("Sound"));
        Printed();
        menu = Menu();
        // A second menu load keeps the same music object, which is still alive, and prints no
        // BGSound line, so the music is not started again.
        Assert.Same(music, BGSound.Instance);
        Assert.True(BGSound.Instance);
        Assert.DoesNotContain("BGSound", Printed());

        // Each press flips the preference: the first press mutes both the music and the click
        // sound, so nothing is printed; the second unmutes both.
        menu.SoundButton();
        Run(Step);
        Assert.True(BGSound.Instance.GetComponent<AudioSource>().mute);
        Printed();
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Audioplay();
        Assert.Equal(string.Empty, Printed());
        menu.SoundButton();
        Run(Step);
        Assert.False(BGSound.Instance.GetComponent<AudioSource>().mute);
        Printed();
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Audioplay();
        Assert.Contains("[sound] ClickSound", Printed());
    }

    [Fact]
    public void OneBannerStaysAndTheInterstitialShowsAtStartAndReloads()
    {
        Menu();
        BannerShow banner = BannerShow.Instance;
        Assert.True(banner);
        Printed();
        NewGame(2, 1);
        Assert.Same(banner, BannerShow.Instance);
        string shown = Printed();
        Assert.DoesNotContain("[ad] banner", shown);
        // Two parts from the split mean exactly one interstitial was shown across the menu and
        // game loads.
        Assert.Equal(2, shown.Split("[ad] interstitial shown").Length);

        FullAds ads = GameObject.Find("FullAds").GetComponent<FullAds>();
        // The first ShowAds shows an interstitial; a second call straight after prints nothing.
        ads.ShowAds();
        Assert.Contains("[ad] interstitial shown", Printed());
        ads.ShowAds();
        Assert.Equal(string.Empty, Printed());
    }

    [Fact]
    public void JugnuMakesFiftyFirefliesThatJitter()
    {
        Menu();
        Transform swarm = GameObject.Find("JugnuMain").transform;
        // Child 0 is the Jugnu template and 50 clones follow it; asking for child 51 throws.
        Assert.Equal("Jugnu", swarm.GetChild(0).gameObject.name);
        Vector3[] start = new Vector3[51];
        for (int i = 1; i <= 50; i++)
        {
            Transform fly = swarm.GetChild(i);
            Assert.Equal("Jugnu(Clone)", fly.gameObject.name);
            Assert.InRange(fly.position.x, -7.1f, 7.1f);
            Assert.InRange(fly.localScale.x, 0.5f, 1f);
            start[i] = fly.position;
        }
        Run(3);
        Assert.Throws<ArgumentOutOfRangeException>(() => swarm.GetChild(51));
        for (int i = 1; i <= 50; i++)
        {
            // After three seconds every firefly has moved from where it started.
            Assert.NotEqual(start[i], swarm.GetChild(i).position);
        }
    }
}
