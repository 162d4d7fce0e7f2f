/*
 * Runs a snakes-and-ladders match on a 10x10 grid in one of three modes read from PlayerPrefs: 1
 * with automatic rolls for the second side, 2 with two local players, and 3 with a networked
 * opponent through MultiplayerController. Start lays out the board and names, then ThreeTwoOne
 * counts down and either grants the first turn (mode 3) or starts the opening roll-off in
 * WaitForTurn. Each roll flows from Update through DiceAnim into MovePlayer, which steps the piece
 * square by square, applies Checking_Snake_Ladder, checks for a win and hands the turn on through
 * SettingPlayerTurn. The flags isRolling, isMyTurn, finger and win are shared by these coroutines
 * and Update, and they gate when a new roll may start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameController : MonoBehaviour
{
    private Vector3 pos;
    public GameObject Player1;
    public GameObject Player2;
    /// <summary>
    /// Marker shown on the landing square while a piece moves.
    /// </summary>
    public GameObject glow;
    public GameObject WinScreen;
    /// <summary>
    /// Piece sprites indexed by the stored PlayerImage1 or PlayerImage2 value minus one.
    /// </summary>
    public Sprite[] plrImage;
    /// <summary>
    /// SettingPlayerTurn puts s2 on the box of the player whose turn it is and s1 on the other box.
    /// </summary>
    public Sprite s1;
    public Sprite s2;
    public Sprite PlayerOneWin;
    public Sprite PlayerTwoWin;
    private Vector2 P1Pos;
    private Vector2 P2Pos;

    private int P1;
    private int P2;

    /// <summary>
    /// Screen rectangle, bottom-up like Input.mousePosition, that a click must hit to start a
    /// manual roll.
    /// </summary>
    private Rect rctPos;
    /// <summary>
    /// Last rolled face from 1 to 6, used minus one as an index into Dice.
    /// </summary>
    public int diceVal;

    /// <summary>
    /// Opening roll-off results for player 1 and player 2. Zero means not rolled yet, and
    /// WaitForTurn relies on that to pick the slot.
    /// </summary>
    public int dTmp1;
    public int dTmp2;

    /// <summary>
    /// Face sprites indexed by face minus one, so six entries are needed for rolls 1 to 6.
    /// </summary>
    public Sprite[] Dice;
    /// <summary>
    /// True while a roll may be started. DiceAnim clears it at once and MovePlayer sets it again
    /// after the move.
    /// </summary>
    private bool isRolling;
    /// <summary>
    /// True when Player1 moves next, which in mode 3 is the local player; false for Player2.
    /// </summary>
    private bool isMyTurn;
    /// <summary>
    /// Set when the countdown ends, and it starts the match timer.
    /// </summary>
    private bool go;
    /// <summary>
    /// Once set, Update starts no more rolls and the timer stops.
    /// </summary>
    private bool win;

    /// <summary>
    /// Outside mode 2, the roll hint shows only while this and isMyTurn are both true.
    /// </summary>
    private bool finger;
    /// <summary>
    /// Set once a replay is agreed, so that RestartGame reloads the scene instead of sending
    /// another request.
    /// </summary>
    private bool playAgain;

    private bool IsLerp;
    /// <summary>
    /// Lets the interstitial show-and-reload in Update run only once, outside mode 3.
    /// </summary>
    private bool loadAds;

    /// <summary>
    /// Seconds since the countdown ended.
    /// </summary>
    private float timer = 0;

    /// <summary>
    /// Screen x of each column and screen y of each row. Start replaces these initial arrays with
    /// values for the current resolution.
    /// </summary>
    public float[] xPos = new float[10];
    public float[] yPos = new float[10];

    /// <summary>
    /// Grid column and row of Player1 (x1, y1) and Player2 (x2, y2). All start at 0, which is the
    /// square where Start places both pieces.
    /// </summary>
    private int x1;
    private int y1;
    private int x2;
    private int y2;

    /// <summary>
    /// Dice value parsed from a network message.
    /// </summary>
    private int valRec;
    private int xRec = 0;
    private int yRec = 0;

    /// <summary>
    /// diff (1 to 3) picks both the visible board child and the snake and ladder table; mod holds
    /// the game mode.
    /// </summary>
    private int diff;
    private int mod;

    /// <summary>
    /// Participant ids compared in ThreeTwoOne to decide who takes the first turn in mode 3.
    /// </summary>
    private string firstPlayerId;
    private string secondPlayerId;
    private string myId;

    private float tX;
    private float tY;
    string vs;
    // Use this for initialization
    void Start()
    {
        // Mode 3 always plays difficulty 1, whatever value was stored.
        diff = PlayerPrefs.GetInt("Difficulty");
        mod = PlayerPrefs.GetInt("Mode");
        if (mod == 3)
        {
            diff = 1;
        }
        // Activates only the Snake_Leader child for the current difficulty (child 0 for difficulty
        // 1). Any other value leaves all three hidden.
        for (int i = 1; i <= 3; i++)
        {
            if (diff == i)
            {
                GameObject.Find("Snake_Leader").transform.GetChild(i-1).gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("Snake_Leader").transform.GetChild(i-1).gameObject.SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("Mode") == 3)
        {
            firstPlayerId = MultiplayerController.Instance.firstPlayerId;
            secondPlayerId = MultiplayerController.Instance.secondPlayerId;
            myId = MultiplayerController.Instance.GetMyParticipantId();
            GameObject.Find("Player1Box/name").GetComponent<TextMesh>().text = "" + MultiplayerController.Instance.MyName;
            GameObject.Find("Player2Box/name").GetComponent<TextMesh>().text = "" + MultiplayerController.Instance.OtherPlayerName;
        }
        if (PlayerPrefs.GetInt("Mode") == 1)
        {
            GameObject.Find("Player1Box/name").GetComponent<TextMesh>().text = "PLAYER" ;
            GameObject.Find("Player2Box/name").GetComponent<TextMesh>().text = "COMPUTER";
        }
        if (PlayerPrefs.GetInt("Mode") == 2)
        {
            GameObject.Find("Player1Box/name").GetComponent<TextMesh>().text = "PLAYER 1";
            GameObject.Find("Player2Box/name").GetComponent<TextMesh>().text = "PLAYER 2";

        }

        // Dice tap area in reference units of a 1024x768 layout, centred at 891,606 measured from
        // the top, with y converted to bottom-up. At 1024x768 this gives x 791, y 82, width 200
        // and height 160.
        rctPos = new Rect(GetXPos(891f)- GetXPos(200f)/2f, Screen.height -( GetYPos(606f) + GetYPos(160f)/2f),GetXPos(200f) , GetYPos(160f));

        // Column centres are 62 reference units apart. On a 2048-wide screen, column 0 sits at x
        // 292.
        xPos = new float[] { GetXPos(146f), GetXPos(208f), GetXPos(270f), GetXPos(332f), GetXPos(394f), GetXPos(456f), GetXPos(518f), GetXPos(580f), GetXPos(642f), GetXPos(704f) };
        // Row 0 is the bottom row and row 9 the top; GetFlippedYPos flips the top-down reference
        // values into bottom-up screen y.
        yPos = new float[] { GetFlippedYPos(643f), GetFlippedYPos(581f), GetFlippedYPos(519f), GetFlippedYPos(457f), GetFlippedYPos(395f), GetFlippedYPos(333f), GetFlippedYPos(271f), GetFlippedYPos(209f), GetFlippedYPos(147f), GetFlippedYPos(85f) };

        // Both pieces start on square (0,0), which matches the zero defaults of x1, y1, x2 and y2.
        Player1.transform.position = ScreenToWorld(xPos[0], yPos[0]);
        Player2.transform.position = ScreenToWorld(xPos[0], yPos[0]);

        StartCoroutine("ThreeTwoOne");
        // Stored image choices count from 1, hence the minus one. Mode 3 keeps the sprites already
        // in the scene.
        if (PlayerPrefs.GetInt("Mode") != 3)
        {
            GameObject.Find("Player1").GetComponent<SpriteRenderer>().sprite = plrImage[PlayerPrefs.GetInt("PlayerImage1") - 1];
            GameObject.Find("Player2").GetComponent<SpriteRenderer>().sprite = plrImage[PlayerPrefs.GetInt("PlayerImage2") - 1];
            GameObject.Find("P1").GetComponent<SpriteRenderer>().sprite = plrImage[PlayerPrefs.GetInt("PlayerImage1") - 1];
            GameObject.Find("P2").GetComponent<SpriteRenderer>().sprite = plrImage[PlayerPrefs.GetInt("PlayerImage2") - 1];

        }
    }
    IEnumerator ThreeTwoOne()
    {
        yield return new WaitForSeconds(0.5f);
        for (var i = 3; i >= 1; i--)
        {
            // Stopping before Play restarts the pulse animation for each number.
            GameObject.Find("321").GetComponent<Animation>().Stop();
            GameObject.Find("321").GetComponent<Animation>().Play();
            GameObject.Find("321").GetComponent<TextMesh>().text = "" + i;
            yield return new WaitForSeconds(0.75f);
        }
        GameObject.Find("321").GetComponent<Animation>().Stop();
        GameObject.Find("321").GetComponent<Animation>().Play();
        GameObject.Find("321").GetComponent<TextMesh>().text = "GO";
        yield return new WaitForSeconds(0.75f);

        GameObject.Find("321").GetComponent<TextMesh>().text = string.Empty;
        // Starts the timer; rolling still waits for isRolling and the turn flags.
        go = true;
        if (PlayerPrefs.GetInt("Mode") == 3)
        {
            isRolling = true;
		    // Only the participant whose id equals firstPlayerId gets isMyTurn, so the other side
		    // waits for the first die value to arrive over the network.
		    if (myId == firstPlayerId) {
                Debug.Log("First Player : " + firstPlayerId + " : Second Player : " + secondPlayerId);
			    isMyTurn = true;
			    finger = true;
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = MultiplayerController.Instance.MyName+"'s TURN";
            }
            else
            {
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = MultiplayerController.Instance.OtherPlayerName + "'s TURN";
            }
        }
        else
        {
            StartCoroutine("WaitForTurn");

        }
    }

    /// <summary>
    /// Opening roll-off for modes 1 and 2: two random rolls fill dTmp1 and then dTmp2, and the
    /// higher roller starts. A tie clears both and runs the coroutine again.
    /// </summary>
    IEnumerator WaitForTurn()
    {
        for (var i = 0; i < 2; i++)
        {
            GameObject.Find("DiceSounds").GetComponent<AudioSource>().Play();
            GameObject.Find("DiceRoll").GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2f);

            GameObject.Find("DiceRoll").GetComponent<Animator>().enabled = false;
            diceVal = UnityEngine.Random.Range(1, 7);
            GameObject.Find("DiceRoll").GetComponent<SpriteRenderer>().sprite = Dice[diceVal - 1];
            // The slot is chosen by which one is still zero, so the first pass fills player 1's
            // value and the second pass fills player 2's.
            if (dTmp1 == 0)
            {
                dTmp1 = diceVal;
                GameObject.Find("Player1Box/score").GetComponent<TextMesh>().text = "" + diceVal;


            }
            else if (dTmp2 == 0)
            {
                dTmp2 = diceVal;
                GameObject.Find("Player2Box/score").GetComponent<TextMesh>().text = "" + diceVal;

            }
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("DiceSounds").GetComponent<AudioSource>().Stop();
        }
        if (dTmp1 == dTmp2)
        {
            dTmp1 = 0;
            dTmp2 = 0;
            GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = "TIE , ROLL AGAIN";
            StartCoroutine("WaitForTurn");
        }
        else if (dTmp1 > dTmp2)
        {
            // Player 1 starts, with rolls allowed and the hint shown.
            isRolling = true;
            isMyTurn = true;
            finger = true;
            GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = "PLAYER 1 TURN";
            GameObject.Find("Player1Box").GetComponent<SpriteRenderer>().sprite = s2;
            GameObject.Find("Player1Box/P1").GetComponent<Animator>().enabled = true;
        }
        else
        {
            // Player 2 starts; in mode 1, Update then rolls for it without input.
            isRolling = true;
            isMyTurn = false;
            GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = "PLAYER 2 TURN";
            GameObject.Find("Player2Box").GetComponent<SpriteRenderer>().sprite = s2;
            GameObject.Find("Player2Box/P2").GetComponent<Animator>().enabled = true;

        }

    }


    /// <summary>
    /// Scales a y measured from the top of a 768-high layout to the screen, then flips it to
    /// bottom-up. With a height of 1536, 643 becomes 1536 - 1286 = 250.
    /// </summary>
    public float GetFlippedYPos(float val)
    {
        return Screen.height - ((Screen.height * val) / 768f);
    }
    /// <summary>
    /// Scales an x from a 1024-wide layout to the screen width.
    /// </summary>
    public float GetXPos(float val)
    {
        return (Screen.width * val) / 1024f;
    }
    public float GetYPos(float val)
    {
        return (Screen.height * val) / 768f;
    }
    /// <summary>
    /// The z value is the distance in front of the camera at which the screen point is placed.
    /// </summary>
    public Vector3 ScreenToWorld(float x, float y)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(x, y,9f));
    }
    void Update()
    {
       
        // Runs once: shows the interstitial if one has loaded, then asks FullAds to load the next
        // one.
        if(PlayerPrefs.GetInt("Mode") != 3 && !loadAds)
        {
            loadAds = true;
            GameObject.Find("FullAds").GetComponent<FullAds>().ShowAds();
            GameObject.Find("FullAds").GetComponent<FullAds>().LoadAds();
        }

        // Player 1 rolls by clicking inside rctPos on its turn in every mode; in mode 3 this is
        // the local player.
        if (Input.GetMouseButtonDown(0) && rctPos.Contains(Input.mousePosition) && isRolling && isMyTurn && !win)
        {

            StartCoroutine(DiceAnim(0));
        }
        else if (isRolling && !isMyTurn && !win && PlayerPrefs.GetInt("Mode") == 1)
        {
            // Mode 1 rolls for player 2 without input. DiceAnim clears isRolling before its first
            // wait, so only one roll starts.
            StartCoroutine(DiceAnim(0));

        }
        else if (Input.GetMouseButtonDown(0) && rctPos.Contains(Input.mousePosition) && isRolling && !isMyTurn && !win && PlayerPrefs.GetInt("Mode") == 2)
        {
            StartCoroutine(DiceAnim(0));

        }
        // In mode 2 the hint under DiceRoll shows for any pending roll. In other modes it shows
        // only on player 1's turn while finger is set.
        if(PlayerPrefs.GetInt("Mode") == 2)
        {
            if (isRolling)
            {
                GameObject.Find("DiceRoll").transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("DiceRoll").transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            if (isMyTurn && finger)
            {
                GameObject.Find("DiceRoll").transform.GetChild(0).gameObject.SetActive(true);

            }else
            {
                GameObject.Find("DiceRoll").transform.GetChild(0).gameObject.SetActive(false);

            }
        }
        if (go && !win)
        {

            // Example: a timer of 75.4 seconds is shown as 00:01:15.
            timer += Time.deltaTime;
            TimeSpan ts = TimeSpan.FromSeconds(timer);
            string formattedTime = String.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            GameObject.Find("Timer").GetComponent<TextMesh>().text = "" + formattedTime;
        }

        if(PlayerPrefs.GetInt("Mode") == 3)
        {
            // Each message read from dataReceive is cleared after handling, so it is acted on
            // once.
            if (MultiplayerController.Instance.dataReceive != null)
            {
                var val = MultiplayerController.Instance.dataReceive;

                if (val == "play again")
                {
                    // The peer asked for a replay, so this shows the second child of WinScreen.
                    GameObject.Find("WinScreen").transform.GetChild(1).gameObject.SetActive(true);
                }
                else if (val == "yes")
                {
                    playAgain = true;
                    RestartGame();
                }
                else if (val == "no")
                {
                    HomeButton();
                }
                else
                {
                    // Any other message must parse to a face from 1 to 6 that has a sprite. It is
                    // then replayed as a roll, and DiceAnim moves the piece chosen by isMyTurn,
                    // which is Player2 during the peer's turn.
                    if (int.TryParse(val, out valRec) && valRec >= 1 && valRec <= Dice.Length && valRec <= 6)
                    {
                        StartCoroutine(DiceAnim(valRec));
                    }

                }
                MultiplayerController.Instance.dataReceive = null;
            }

        }
    }
    /// <summary>
    /// dVal 0 means roll locally and, in mode 3, send the value to the peer. Any other value
    /// replays a received roll.
    /// </summary>
    IEnumerator DiceAnim(int dVal)
    {

        GameObject.Find("DiceSounds").GetComponent<AudioSource>().Play();
        if (dVal == 0)
        {
            diceVal = UnityEngine.Random.Range(1, 7);
            if (PlayerPrefs.GetInt("Mode") == 3)
            {
                MultiplayerController.Instance.SendMyUpdate(""+diceVal);
            }
        }
        else
        {
            diceVal = dVal;
        }
        // Clearing isRolling before the first yield stops Update from starting a second roll on
        // the next frame.
        finger = false;
        isRolling = false;

        GameObject.Find("DiceRoll").GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(2f);
        GameObject.Find("DiceRoll").GetComponent<Animator>().enabled = false;
        GameObject.Find("DiceRoll").GetComponent<SpriteRenderer>().sprite = Dice[diceVal - 1];
        // The score box and piece follow isMyTurn: Player1 with x1 and y1, otherwise Player2 with
        // x2 and y2.
        if (isMyTurn)
        {
            GameObject.Find("Player1Box/score").GetComponent<TextMesh>().text = "" + diceVal;
            StartCoroutine(MovePlayer(diceVal, Player1, x1, y1));

        }
        else
        {
            GameObject.Find("Player2Box/score").GetComponent<TextMesh>().text = "" + diceVal;
            StartCoroutine(MovePlayer(diceVal, Player2, x2, y2));

        }
        GameObject.Find("DiceSounds").GetComponent<AudioSource>().Stop();
    }
    /// <summary>
    /// a is the column and b the row. The glow is placed first, then the piece steps one square
    /// every 0.5 seconds through SmoothMove.
    /// </summary>
    IEnumerator MovePlayer(int val, GameObject plr, int a, int b)
    {
        SetGlowPos(val, a, b);
        yield return new WaitForSeconds(0.2f);

        // On the top row the roll must fit within the squares left before column 0. From (3,9) a
        // roll of 5 gives -2, so the piece stays where it is.
        if (b == 9)
        {
            if (a - val < 0)
            {
                print("Can't Move");
            }
            else
            {
                for (int i = 0; i < val; i++)
                {
                    // Even rows run toward higher columns and odd rows back toward 0. Stepping
                    // past an end moves up one row and stays in the end column. Example from (8,0)
                    // with a roll of 4: (9,0), (9,1), (8,1), (7,1).
                    if (b % 2 == 0)
                    {
                        a = a + 1;
                    }
                    else
                    {
                        a = a - 1;
                    }
                    if (a > 9)
                    {
                        b = b + 1;
                        a = a - 1;
                    }
                    else if (a < 0)
                    {

                        b = b + 1;
                        a = a + 1;

                    }
                    plr.GetComponent<SmoothMove>().StartPos = plr.transform.position;
                    plr.GetComponent<SmoothMove>().EndPos = ScreenToWorld(xPos[a], yPos[b]);
                    plr.GetComponent<SmoothMove>().Init();
                    plr.GetComponent<SmoothMove>().IsMove = true;
                    GameObject.Find("ClickSounds").GetComponent<AudioSource>().Play();
                    yield return new WaitForSeconds(0.5f);

                    // (0,9) is the final square, so the walk stops there.
                    if (a == 0 && b == 9)
                    {
                        break;
                    }

                }
                GameObject.Find("PlayerReachSounds").GetComponent<AudioSource>().Play();

            }

        }

        else
        {
            for (int i = 0; i < val; i++)
            {
                if (b % 2 == 0)
                {
                    a = a + 1;
                }
                else
                {
                    a = a - 1;
                }
                if (a > 9)
                {
                    b = b + 1;
                    a = a - 1;
                }
                else if (a < 0)
                {

                    b = b + 1;
                    a = a + 1;

                }
                plr.GetComponent<SmoothMove>().StartPos = plr.transform.position;
                plr.GetComponent<SmoothMove>().EndPos = ScreenToWorld(xPos[a], yPos[b]);
                plr.GetComponent<SmoothMove>().Init();
                plr.GetComponent<SmoothMove>().IsMove = true;
                GameObject.Find("ClickSounds").GetComponent<AudioSource>().Play();

                yield return new WaitForSeconds(0.5f);
                if (a == 0 && b == 9)
                {
                    break;
                }

            }

            GameObject.Find("PlayerReachSounds").GetComponent<AudioSource>().Play();
        }
        // Snakes and ladders are applied after the walk, as one extra move to the returned square.
        int[] arr = Checking_Snake_Ladder(a, b);

        a = arr[0];
        b = arr[1];
        plr.GetComponent<SmoothMove>().StartPos = plr.transform.position;
        plr.GetComponent<SmoothMove>().EndPos = ScreenToWorld(xPos[a], yPos[b]);
        plr.GetComponent<SmoothMove>().Init();
        plr.GetComponent<SmoothMove>().IsMove = true;
        // WinMethod runs before the turn flips, so isMyTurn still names the player who moved.
        if (a == 0 && b == 9)
        {
            WinMethod(plr);
        }
        // Stores the new square for whichever side moved.
        if (isMyTurn)
        {
            x1 = a;
            y1 = b;
        }
        else
        {
            x2 = a;
            y2 = b;
        }
        glow.GetComponent<SpriteRenderer>().enabled = false;


        // Rolls are allowed again. A 6 keeps the same player; any other value passes the turn.
        isRolling = true;
        if (val != 6)
        {
            isMyTurn = !isMyTurn;

        }
        SettingPlayerTurn();
    }
    /// <summary>
    /// Shows the win screen, plays the win sound and sets win. Outside mode 3 the text names
    /// Player1 or Player2 from the piece; in mode 3 isMyTurn picks YOU WIN or YOU LOST.
    /// </summary>
    public void WinMethod(GameObject plr)
    {

        if(GameObject.Find("FullAds") && PlayerPrefs.GetInt("Mode")!=3)
        {
            GameObject.Find("FullAds").GetComponent<FullAds>().ShowAds();


        }
        print(isMyTurn ? "" + MultiplayerController.Instance.MyName : "" + MultiplayerController.Instance.OtherPlayerName);
        GameObject.Find("WinSounds").GetComponent<AudioSource>().Play();
        WinScreen.SetActive(true);
        win = true;
        if(PlayerPrefs.GetInt("Mode") != 3)
        {
            if (plr.name == "Player1")
            {
                GameObject.Find("PlayerWin").GetComponent<Text>().text = "PLAYER 1 WIN";

            }
            else
            {
                GameObject.Find("PlayerWin").GetComponent<Text>().text = "PLAYER 2 WIN";
            }
        }
        else
        {
            if (isMyTurn)
            {
                GameObject.Find("PlayerWin").GetComponent<Text>().text = "YOU WIN";

            }
            else
            {
                GameObject.Find("PlayerWin").GetComponent<Text>().text = "YOU LOST";
            }
        }
        

    }
    /// <summary>
    /// Moves plr at most one world unit toward square (a,b) per call.
    /// </summary>
    public void SmoothLerp(GameObject plr, int a, int b)
    {
        plr.transform.position = Vector3.MoveTowards(plr.transform.position, ScreenToWorld(xPos[a], yPos[b]), 1f);
    }

    /// <summary>
    /// Maps a landing square to its destination for the current difficulty and plays the ladder or
    /// snake sound. The sound conditions repeat the jump conditions, so both must change together.
    /// Squares without a jump at that difficulty come back unchanged.
    /// </summary>
    private int[] Checking_Snake_Ladder(int a, int b)
    {

        if ((a == 5 && b == 0 && (diff == 1 || diff == 2 || diff == 3)) || (a == 8 && b == 3 && (diff == 1 || diff == 2 || diff == 3)) || (a == 0 && b == 4 && (diff == 1 || diff == 2)) || (a == 4 && b == 7 && (diff == 1)))
        {
            GameObject.Find("LadderSounds").GetComponent<AudioSource>().Play();
        }
        if ((a == 1 && b == 9 && (diff == 1 || diff == 2 || diff == 3)) || (a == 7 && b == 3 && (diff == 1 || diff == 2 || diff == 3)) || (a == 4 && b == 7 && (diff == 2 || diff == 3)) || (a == 6 && b == 8 && (diff == 2 || diff == 3)) || (a == 2 && b == 4 && (diff == 3)) || (a == 3 && b == 3 && (diff == 3)))
        {

            GameObject.Find("SnakeSounds").GetComponent<AudioSource>().Play();
        }
        // Ladders return a higher row; for example, (5,0) goes to (3,6) on every difficulty.
        if (a == 5 && b == 0)
        {
            if (diff == 1 || diff == 2 || diff == 3)
            {
                return new int[] { 3, 6 };
            }
        }
        if (a == 8 && b == 3)
        {
            if (diff == 1 || diff == 2 || diff == 3)
            {
                return new int[] { 7, 7 };
            }
        }
        if (a == 0 && b == 4)
        {
            if (diff == 1 || diff == 2)
            {
                return new int[] { 1, 5 };
            }
        }
        // (4,7) leads up to (6,9) on difficulty 1 only. On difficulties 2 and 3 the later check
        // sends it down to (6,5) instead.
        if (a == 4 && b == 7 && (diff == 1))
        {
            return new int[] { 6, 9 };
        }
        // Snakes return a lower row; for example, (1,9) drops to (1,5).
        if (a == 1 && b == 9)
        {
            if (diff == 1 || diff == 2 || diff == 3)
            {
                return new int[] { 1, 5 };
            }
        }
        if (a == 7 && b == 3)
        {
            if (diff == 1 || diff == 2 || diff == 3)
            {
                return new int[] { 6, 0 };
            }
        }
        if (a == 4 && b == 7)
        {
            if (diff == 2 || diff == 3)
            {
                return new int[] { 6, 5 };
            }
        }
        if (a == 6 && b == 8)
        {
            if (diff == 2 || diff == 3)
            {
                return new int[] { 6, 6 };
            }
        }
        if (a == 2 && b == 4 && (diff == 3))
        {
            return new int[] { 0, 2 };
        }
        if (a == 3 && b == 3 && (diff == 3))
        {
            return new int[] { 2, 1 };
        }
        return new int[] { a, b };
    }
    /// <summary>
    /// Updates the turn label, swaps s1 and s2 between the two boxes and runs only the active
    /// player's animator. finger is set only for player 1's turn.
    /// </summary>
    private void SettingPlayerTurn()
    {
        if (isMyTurn)
        {
            if (PlayerPrefs.GetInt("Mode") == 3)
            {
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = MultiplayerController.Instance.MyName+"'s TURN";
            }
            else
            {
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text ="PLAYER 1 TURN";
            }
            GameObject.Find("Player1Box").GetComponent<SpriteRenderer>().sprite = s2;
            GameObject.Find("Player2Box").GetComponent<SpriteRenderer>().sprite = s1;
            GameObject.Find("Player1Box/P1").GetComponent<Animator>().enabled = true;
            GameObject.Find("Player2Box/P2").GetComponent<Animator>().enabled = false;
            finger = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("Mode") == 3)
            {
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = MultiplayerController.Instance.OtherPlayerName+"'s TURN";
            }
            else
            {
                GameObject.Find("playerTurn/text").GetComponent<TextMesh>().text = "PLAYER 2 TURN";
            }
            GameObject.Find("Player1Box").GetComponent<SpriteRenderer>().sprite = s1;
            GameObject.Find("Player2Box").GetComponent<SpriteRenderer>().sprite = s2;
            GameObject.Find("Player1Box/P1").GetComponent<Animator>().enabled = false;
            GameObject.Find("Player2Box/P2").GetComponent<Animator>().enabled = true;
            finger = false;
        }

    }
    /// <summary>
    /// Walks the same path as MovePlayer to put the glow on the landing square before the piece
    /// moves; both must stay in step.
    /// </summary>
    private void SetGlowPos(int val, int a, int b)
    {
        if (b == 9)
        {
            if (a - val < 0)
            {
                print("Can't Move");
            }
            else
            {
                for (int i = 0; i < val; i++)
                {
                    if (b % 2 == 0)
                    {
                        a = a + 1;
                    }
                    else
                    {
                        a = a - 1;
                    }
                    if (a > 9)
                    {
                        b = b + 1;
                        a = a - 1;
                    }
                    else if (a < 0)
                    {

                        b = b + 1;
                        a = a + 1;

                    }
                    // The glow moves on every step, so it ends on the landing square. In the
                    // cannot-move case it is never enabled.
                    glow.GetComponent<SpriteRenderer>().enabled = true;

                    glow.transform.position = ScreenToWorld(xPos[a], yPos[b]);

                    glow.transform.position = new Vector3(glow.transform.position.x, glow.transform.position.y, -0.5f);

                }

            }

        }

        else
        {
            for (int i = 0; i < val; i++)
            {
                if (b % 2 == 0)
                {
                    a = a + 1;
                }
                else
                {
                    a = a - 1;
                }
                if (a > 9)
                {
                    b = b + 1;
                    a = a - 1;
                }
                else if (a < 0)
                {
                    b = b + 1;
                    a = a + 1;
                }
                glow.GetComponent<SpriteRenderer>().enabled = true;

                glow.transform.position = ScreenToWorld(xPos[a], yPos[b]);

                glow.transform.position = new Vector3(glow.transform.position.x, glow.transform.position.y, -0.5f);

            }

        }


    }


    /// <summary>
    /// In mode 3, a call before playAgain is set only asks the peer. Once playAgain is set, by Yes
    /// or by a received "yes", it reloads scene 0 with Restart set to 1.
    /// </summary>
    public void RestartGame()
    {
        if (PlayerPrefs.GetInt("Mode") == 3 && !playAgain)
        {
            MultiplayerController.Instance.SendMyUpdate("play again");
        }
        else
        {

            PlayerPrefs.SetInt("Restart", 1);
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Leaves the room in mode 3 before returning to scene 0 with Restart set to 0.
    /// </summary>
    public void HomeButton()
    {
        if (PlayerPrefs.GetInt("Mode") == 3)
        {
            MultiplayerController.Instance.LeaveRoom();
        }
        PlayerPrefs.SetInt("Restart", 0);
        SceneManager.LoadScene(0);
    }
    public void RequestForReplay()
    {
        MultiplayerController.Instance.SendMyUpdate("play again");
    }
    /// <summary>
    /// playAgain must be set before RestartGame runs, or the call would only send another request.
    /// </summary>
    public void Yes()
    {
        playAgain = true;
        MultiplayerController.Instance.SendMyUpdate("yes");
        RestartGame();
    }
    public void No()
    {
        MultiplayerController.Instance.SendMyUpdate("no");
        HomeButton();
    }

    /// <summary>
    /// Opens the store page at the given address.
    /// </summary>
    public void RateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solnenia.SnakesAndLadders");
    }
}
