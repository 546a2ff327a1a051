/*
 * Runs a turn-based fight in which the player picks Feste's moves from four HUD buttons and Madlen
 * answers automatically. ButtonPressed applies the player's move, hides the buttons and stamps
 * PauseTime. Update then waits until both local cutscene players are idle, and either ends the
 * fight or runs MadlenTurn; after Madlen's animations finish it shows the buttons again.
 * MadlenAction decides which side moves next, and both sides' cooldowns tick inside MadlenTurn, so
 * they count Madlen turns. A played-out fight sets forkGameDirector.nextActWay to winWay or
 * loseWay before Complete fires the stored callback.
 */
using UnityEngine;

public class BossFight1 : MonoBehaviour, IAct
{
	/// <summary>
	/// Gates Update and OnGUI; it is cleared as soon as the fight ends, so the turn loop stops
	/// before Complete deactivates the object.
	/// </summary>
	bool activate = false;

    /// <summary>
    /// Target object name and message for Complete, stored by Play; both must be non-empty for the
    /// callback to be sent.
    /// </summary>
    string callbackObject;
    string callbackFunction;

    [Header("Characters")]
    public GameObject ObjFeste;
    public GameObject ObjMadlen;

    [Header("Madlen's Animations")]
    public CutsceneDesc madlenPrepareToScream;
    public CutsceneDesc madlenScream;
    public CutsceneDesc madlenHeal;
    public CutsceneDesc madlenRage;
    public CutsceneDesc madlenTakeCateyed;
    public CutsceneDesc madlenTakeCry;
    public CutsceneDesc madlenIdle;

    [Header("Feste's Animations")]
    public CutsceneDesc festeTakeScream;
    public CutsceneDesc festeTakeRage;
    public CutsceneDesc festeIgnore;
    public CutsceneDesc festeCateyed;
    public CutsceneDesc festeCry;
    public CutsceneDesc festeSleep;
    public CutsceneDesc festeIdle;

    public ForkGameDirector forkGameDirector;
    
	/// <summary>
	/// BossFightActivate resets these starting values, and the health values 10 and 20 also become
	/// the bar maximums.
	/// </summary>
	int FesteHealth = 10;
    /// <summary>
    /// Set by the ignore button and cleared at the end of MadlenTurn, so it blocks only Madlen's
    /// next action. While it is set, Update leaves Feste's ignore pose in place instead of idle.
    /// </summary>
    bool FesteShield = false;

	int MadlenHealth = 20;
    /// <summary>
    /// True from the turn Madlen winds up a scream until the turn it lands.
    /// </summary>
    bool MadlenPrepare = false;
    int MadlenHealCooldown = 0;

    /// <summary>
    /// False while animations or Madlen's turn run; checked after ButtonPressed to decide whether
    /// to hide the buttons.
    /// </summary>
    bool PlayerTurn = true;

    /// <summary>
    /// Time.time when the last action began. Any positive value makes Update wait for both
    /// animations to finish, then advance the turn and set this back to 0.
    /// </summary>
    float PauseTime = 0f;

    /// <summary>
    /// Counted down at the end of each Madlen turn; 1 and 2 make hysteria available from the
    /// player's second turn and sleep from the third.
    /// </summary>
    int FesteHysteriaCooldown = 1;
    int FesteSleepCooldown = 2;

    /// <summary>
    /// Scratch value for the most recent health change, reused to fill labelString.
    /// </summary>
    int ChangeHealth = 0;

	/// <summary>
	/// True when Madlen still owes a move. Every player move that is taken sets it, and whichever
	/// Madlen branch runs first clears it, so she makes at most one move per turn.
	/// </summary>
	bool MadlenAction = true;

    int MadlenScreamCooldown = 2;

    /// <summary>
    /// Horizontal offset of the floating label in quarter screen heights from centre: -1 is used
    /// for changes to Feste, 1 for changes to Madlen.
    /// </summary>
    float label_x = 0f;
    string labelString = string.Empty;

    /// <summary>
    /// One player per character lets both animations run at once; Update treats a step as finished
    /// only when neither is playing.
    /// </summary>
    CutscenePlayerLocal playerFeste;
    CutscenePlayerLocal playerMadlen;

    [Header("UI")]
    public GUIStyle TextStyle;
    public GameObject BossFightHUD;
    BossFightUI bossFightUI;

    /// <summary>
    /// Written to forkGameDirector.nextActWay before Complete to pick the next act after a win or a
    /// loss; -1 unless set in the inspector.
    /// </summary>
    public int winWay = -1;
    public int loseWay = -1;

    /// <summary>
    /// The two players are added once here, and the object starts inactive, so Update and OnGUI do
    /// nothing until BossFightActivate turns it on.
    /// </summary>
    void Awake()
    {
        playerFeste = gameObject.AddComponent<CutscenePlayerLocal>();
        playerMadlen = gameObject.AddComponent<CutscenePlayerLocal>();
        gameObject.SetActive(false);
    }

    public void BossFightActivate()
    {
        // Looked up on every activation; BossFightHUD must carry a BossFightUI component.
        bossFightUI = BossFightHUD.GetComponent<BossFightUI>();

        gameObject.SetActive(true);

        activate = true;

        bossFightUI.gameObject.SetActive(true);

        // The same value serves as both maximum and current health on the bar, so it is set before
        // the bar calls.
        FesteHealth = 10;

        bossFightUI.Fighter1SetName(ClerkGame.GetText(1001));
        bossFightUI.Fighter1SetMaxHealth(FesteHealth);
        bossFightUI.Fighter1SetHealth(FesteHealth);

        MadlenHealth = 20;

        bossFightUI.Fighter2SetName(ClerkGame.GetText(1002));
        bossFightUI.Fighter2SetMaxHealth(MadlenHealth);
        bossFightUI.Fighter2SetHealth(MadlenHealth);

        // Every turn flag and cooldown is restored, so a replayed fight starts like the first one.
        PlayerTurn = true;
        FesteShield = false;
        FesteHysteriaCooldown = 1;
        FesteSleepCooldown = 2;

        MadlenPrepare = false;
        MadlenAction = true;
        MadlenScreamCooldown = 2;
        MadlenHealCooldown = 0;

        bossFightUI.ShowButtons();
        // With the restored cooldowns, hysteria and sleep appear disabled at first.
        UpdateButtonText();
    }

    /// <summary>
    /// Picks one move in priority order: wind up a scream, release a prepared scream, heal, else
    /// throw. Each move taken clears MadlenAction and blocks the rest. Traced from the start with
    /// no heal due: scream cooldown 2 becomes 1 on turn 1 (throw), then 0 on turn 2 (wind-up,
    /// cooldown set to 4). On turn 3 MadlenPrepare is still true, so the scream lands for 4 damage
    /// unless Feste is shielded.
    /// </summary>
    void MadlenTurn()
    {
        if (MadlenScreamCooldown > 0)
        {
            MadlenScreamCooldown--;
        }

        if (MadlenHealCooldown > 0)
        {
            MadlenHealCooldown--;
        }

        if ((MadlenScreamCooldown == 0) && (!MadlenPrepare) && (MadlenAction))
        {
            MadlenPrepare = true;
            MadlenScreamCooldown = 4;
            MadlenAction = false;
            Debug.Log("Мадлен готовится к крику");
            playerMadlen.Play(madlenPrepareToScream);

            labelString = ClerkGame.GetText(1003);
            label_x = 1f;
        }

        // Runs only on a later turn than the wind-up, because the wind-up branch has already
        // cleared MadlenAction this turn.
        if (MadlenPrepare && MadlenAction)
        {
            if (!FesteShield)
            {
                ChangeHealth = -4;
                FesteHealth += ChangeHealth;
                playerFeste.Play(festeTakeScream);

                labelString = ChangeHealth.ToString();
                label_x = -1f;
            }
            else
            {
                // A blocked scream deals no damage and shows a text label instead of a number.
                labelString = ClerkGame.GetText(1004);
                label_x = -1f;
            }

            MadlenPrepare = false;
            MadlenAction = false;
            playerMadlen.Play(madlenScream);
            Debug.Log("Мадлен кричит. 4 урона, если Фесте не притворяется.");
        }

        // Heal has no upper cap, but the threshold of 15 keeps the result at 17 at most, below
        // the bar maximum of 20.
        if ((MadlenHealCooldown == 0) && (MadlenHealth < 15) && (MadlenAction))
        {
            MadlenHealth += 3;
            MadlenHealCooldown = 6;
            MadlenAction = false;
            playerMadlen.Play(madlenHeal);
            Debug.Log("Мадлен выпивает стакан воды. Лечит на 3 единиц.");

            labelString = "+3";
            label_x = 1f;
        }

        // Fallback move. When Feste is shielded nothing is dealt, and labelString keeps the empty
        // value Update set before this turn.
        if (MadlenAction)
        {
            if (!FesteShield)
            {
                // The int overload of Random.Range excludes the maximum, so this yields 1-3
                // damage.
                ChangeHealth = -Random.Range(1, 4);

                labelString = ChangeHealth.ToString();
                label_x = -1f;

                FesteHealth += ChangeHealth;

                playerFeste.Play(festeTakeRage);
            }
            MadlenAction = false;
            
            playerMadlen.Play(madlenRage);
            Debug.Log("Мадлен кидает случайный предмет в Фесте. Урон 1-3.");
        }

        // The shield lasts only for this one Madlen turn.
        FesteShield = false;

        // Starts the wait that Update uses to hand the turn back to the player once both
        // animations end.
        PauseTime = Time.time;

        bossFightUI.Fighter1SetHealth(FesteHealth);
        bossFightUI.Fighter2SetHealth(MadlenHealth);

        // Feste's cooldowns count Madlen turns, so they drop after her move rather than when the
        // player acts.
        if (FesteSleepCooldown > 0)
        {
            FesteSleepCooldown--;
        }

        if (FesteHysteriaCooldown > 0)
        {
            FesteHysteriaCooldown--;
        }
    }

    /// <summary>
    /// Applies the player's move for buttons 1-4; 99 ends the fight as a win. PlayerTurn is not
    /// checked here; the buttons stay hidden while it is false. A move on cooldown, or an unknown
    /// number, changes nothing and leaves the buttons shown.
    /// </summary>
    public void ButtonPressed(int buttonNum)
    {
        switch (buttonNum)
        {
            case 1: //Игнорирование
                FesteShield = true;
                PlayerTurn = false;

                playerFeste.Play(festeIgnore);

                MadlenAction = true;

                PauseTime = Time.time;

                break;

            case 2: //Кошачьи глаза
                    
                    // Deals 2 with no cooldown and no check of MadlenHealth; a drop to 0 or below
                    // is handled by Update once the animations stop.
                    MadlenHealth -= 2;

                    labelString = "-2";
                    label_x = 1f;

                    playerMadlen.Play(madlenTakeCateyed);

                    playerFeste.Play(festeCateyed);

                    PlayerTurn = false;

                    MadlenAction = true;

                    PauseTime = Time.time;

                break;

            case 3: //Истерика
                if (FesteHysteriaCooldown == 0)
                {

                    // Range(1, 6) gives 1-5 damage. The cooldown of 2 makes the move usable again
                    // two player turns later.
                    ChangeHealth = -Random.Range(1, 6);

                    labelString = ChangeHealth.ToString();
                    label_x = 1f;
                    
                    MadlenHealth += ChangeHealth;

                    FesteHysteriaCooldown = 2;

                    PlayerTurn = false;

                    playerFeste.Play(festeCry);

                    playerMadlen.Play(madlenTakeCry);


                    MadlenAction = true;

                    PauseTime = Time.time;
                }

                break;
            case 4: //Сон
                if (FesteSleepCooldown == 0)
                {
                    // Heals 5, capped at Feste's starting 10: at 7 health the sum 12 is cut to 10.
                    // Cooldown 4 means four Madlen turns pass before it returns.
                    FesteHealth += 5;
                    
                    labelString = "+5";
                    label_x = -1f;
                    
                    playerFeste.Play(festeSleep);

                    if (FesteHealth > 10)
                    {
                        FesteHealth = 10;
                    }

                    PlayerTurn = false;
                    FesteSleepCooldown = 4;

                    MadlenAction = true;

                    PauseTime = Time.time;
                }

                break;
            case 99:

                // Ends the fight at once as a win and skips the health checks in Update; activate
                // is cleared, so the block below leaves the hidden HUD alone.
                playerFeste.Play(festeIdle);
                playerMadlen.Play(madlenIdle);

                PlayerTurn = false;
                MadlenAction = false;

                labelString = string.Empty;
                
                activate = false;
                BossFightHUD.SetActive(false);

                MadlenHealth = 0;

                forkGameDirector.nextActWay = winWay;
                Complete();

                break;
        }



        // Runs only when a move was actually taken: hides the buttons and pushes the new health to
        // both bars.
        if (activate && !PlayerTurn)
        {
            bossFightUI.HideButtons();

            bossFightUI.Fighter1SetHealth(FesteHealth);
            bossFightUI.Fighter2SetHealth(MadlenHealth);
        }
    }

    /// <summary>
    /// Buttons 1 and 2 are always enabled. Buttons 3 and 4 show the formatted remaining cooldown
    /// and stay disabled until it reaches 0.
    /// </summary>
    void UpdateButtonText()
    {
        bossFightUI.Button1SetText(ClerkGame.GetText(1005), true);
        bossFightUI.Button2SetText(ClerkGame.GetText(1006), true);

        if (FesteHysteriaCooldown == 0)
        {
            bossFightUI.Button3SetText(ClerkGame.GetText(1007), true);
        }
        else
        {
            bossFightUI.Button3SetText(string.Format(ClerkGame.GetText(1008), FesteHysteriaCooldown), false);
        }

        if (FesteSleepCooldown == 0)
        {
            bossFightUI.Button4SetText(ClerkGame.GetText(1009), true);
        }
        else
        {
            bossFightUI.Button4SetText(string.Format(ClerkGame.GetText(1010), FesteSleepCooldown), false);
        }
    }

    void OnGUI()
    {
        if (activate)
        {
            // Example at 1920x1080 with label_x -1: x = 960 - 270 = 690, at mid height, in a 100
            // by 30 box.
            GUI.Label(new Rect(Screen.width / 2.0f + label_x * Screen.height / 4.0f, Screen.height / 2.0f, 100, 30), labelString, TextStyle);
        }
    }

    void Update()
    {
        if (activate)
        {
            // Sampled once, before the idle calls below, so both blocks in this frame act on the
            // same value.
            bool playerIdle = (!playerFeste.IsPlaying && !playerMadlen.IsPlaying);

            if ((PauseTime > 0) && playerIdle)
            {
                // A shielded Feste keeps the ignore pose through Madlen's turn.
                if (!FesteShield)
                {
                    playerFeste.Play(festeIdle);
                }

                playerMadlen.Play(madlenIdle);

                // The fight ends only here, after the animations finish. Resetting PauseTime to 0
                // keeps the next block from advancing the turn.
                if ((FesteHealth <= 0) || (MadlenHealth <= 0))
                {
                    PlayerTurn = false;
                    MadlenAction = false;

                    PauseTime = 0f;

                    labelString = string.Empty;

                    activate = false;

                    playerFeste.Play(festeIdle);
                    playerMadlen.Play(madlenIdle);
                    BossFightHUD.SetActive(false);

                    if (FesteHealth <= 0)
                    {
                        forkGameDirector.nextActWay = loseWay;
                        Complete();
                    }
                    if (MadlenHealth <= 0)
                    {
                        MadlenHealth = 0;
                        forkGameDirector.nextActWay = winWay;
                        Complete();
                    }
                }
            }

            // Turn hand-off: after a player move MadlenAction is true and Madlen acts; after
            // Madlen's move the buttons return, with text refreshed for the cooldowns she just
            // ticked.
            if ((PauseTime > 0) && playerIdle)
            {
                PauseTime = 0f;

                labelString = string.Empty;

                UpdateButtonText();

                if (activate)
                {
                    if (MadlenAction)
                    {
                        MadlenTurn();
                    }
                    else
                    {
                        PlayerTurn = true;
                        bossFightUI.ShowButtons();
                    }
                }
            }
        }
    }

    public void ResetState()
    {
    }

    public void Pause()
    {
    }

    /// <summary>
    /// Entry point for the act sequence. With fastForward the fight is skipped: the object is
    /// activated and Complete runs at once without setting nextActWay. Otherwise the pause button
    /// is switched to fullscreen gameplay and the fight starts.
    /// </summary>
    public void Play(string callbackObject, string callbackFunction, bool fastForward)
    {
        this.callbackObject = callbackObject;
        this.callbackFunction = callbackFunction;

        if (fastForward)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);

                // If the object is still inactive after SetActive(true), an inactive parent is
                // holding it; this is only logged, and Complete runs anyway.
                if(!gameObject.activeInHierarchy)
                {
                    Debug.LogErrorFormat("gameObject '{0}' is not active", name);
                }
            }

            Complete();
        }

        else
        {
            
            {
                // Needs a GameObject named exactly "Pause Button" that carries a PauseButton
                // component.
                PauseButton pauseButton = GameObject.Find("Pause Button").GetComponent<PauseButton>();
                pauseButton.SetFullscreenGameplay(true);
            }

            BossFightActivate();
        }
    }

    /// <summary>
    /// Undoes the fullscreen setting from Play and deactivates the object. It then sends
    /// callbackFunction by SendMessage to the object named callbackObject.
    /// </summary>
    public void Complete()
    {
        {
            PauseButton pauseButton = GameObject.Find("Pause Button").GetComponent<PauseButton>();
            pauseButton.SetFullscreenGameplay(false);
        }

        gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(callbackObject) && !string.IsNullOrEmpty(callbackFunction))
        {
            GameObject go = GameObject.Find(callbackObject);
            go.SendMessage(callbackFunction);
        }
    }

    public string GetName()
    {
        return name;
    }



}
