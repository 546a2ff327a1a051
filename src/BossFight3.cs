/*
 * Runs a turn-based fight in which the player picks Madlen's moves from four HUD buttons against
 * an automatic LynRyne. ButtonPressed applies a move, hides the buttons and stamps PauseTime.
 * Update waits until both local cutscene players are idle, ends the fight if either health is 0 or
 * below, and otherwise runs LynRyneTurn or shows the buttons again, as LynRyneAction decides.
 * Madlen's cooldowns tick at the end of each LynRyneTurn, and LynRyne's at its start. Children
 * counted in MadlenSummonChild multiply Madlen's kick and scream damage, while LynRyne's steal
 * moves maximum health from Madlen to itself.
 */
using UnityEngine;

public class BossFight3 : MonoBehaviour, IAct
{
	bool activate = false;

    string callbackObject;
    string callbackFunction;

    [Header("Characters")]
    public GameObject ObjMadlen;
    public GameObject ObjLynRyne;

    [Header("Madlen's Animations")]
    public CutsceneDesc MadlenPrepareToScream;
    public CutsceneDesc MadlenScream;
    public CutsceneDesc MadlenHeal;
    public CutsceneDesc MadlenRage;
    public CutsceneDesc MadlenBabyHold;
    public CutsceneDesc MadlenTakeDamage;
    public CutsceneDesc MadlenIdle;
    public CutsceneDesc MadlenSummon1;
    public CutsceneDesc MadlenSummon2;
    public CutsceneDesc MadlenSummon3;
    /// <summary>
    /// True after a scream is wound up. Any other player move clears it, so the release must be the
    /// very next player action.
    /// </summary>
    bool MadlenPrepare = false;
    /// <summary>
    /// Ranges from 0 to MadlenSummonChildMax. Each child adds one to the multiplier (1 + count), so
    /// the kick deals 2, 4, 6 or 8 and the scream 8, 16, 24 or 32.
    /// </summary>
    int MadlenSummonChild = 0;
    /// <summary>
    /// Played on the shared CutscenePlayer.Instance alongside Madlen's own summon pose.
    /// </summary>
    public CutsceneDesc Summon1;
    public CutsceneDesc Summon2;
    public CutsceneDesc Summon3;

    [Header("LynRyne's Animations")]
    public CutsceneDesc LynRyneIdle;
    public CutsceneDesc LynRyneIgnore;
    public CutsceneDesc LynRyneTakeDamage;
    public CutsceneDesc LynRyneAttack;
    public CutsceneDesc LynRyneSpecialAttack;
    public CutsceneDesc LynRyneTease;

    public ForkGameDirector forkGameDirector;
    
	int MadlenHealth;
	int LynRyneHealth;

    /// <summary>
    /// BossFightActivate overwrites these initial values with 30 and 20, and the steal changes both
    /// maxima during a fight.
    /// </summary>
    int MadlenHealthMax = 25;
    int LynRyneHealthMax = 15;

    /// <summary>
    /// Set on LynRyne's turn and cleared at the start of its next turn, so it covers the single
    /// player move in between. Among player moves, only kick and scream check it.
    /// </summary>
    bool LynRyneShield = false;

    bool PlayerTurn = true;

    float PauseTime = 0f;

    /// <summary>
    /// Madlen's counters tick at the end of LynRyneTurn, so each counts LynRyne turns. A value of 2
    /// set after a move leaves that button disabled for one player turn.
    /// </summary>
    int MadlenHealCooldown = 2;
    int MadlenScreamCooldown = 2;
    int MadlenSummonCooldown = 8;
    int MadlenSummonChildMax = 3;

    /// <summary>
    /// LynRyne's counters tick at the start of LynRyneTurn, before its move is chosen.
    /// </summary>
    int LynRyneShieldCooldown = 3;
    int LynRynePowerAttackCooldown = 5;
    int LynRyneStealCooldown = 4;

    int ChangeHealth = 0;

	/// <summary>
	/// True when LynRyne owes a move. Every player move that is taken sets it, and the first
	/// LynRyne branch that runs clears it, so LynRyne makes one move per turn.
	/// </summary>
	bool LynRyneAction = true;

    /// <summary>
    /// -1 is used for changes to Madlen, 1 for changes to LynRyne, and 0 for the centred steal
    /// message.
    /// </summary>
    float label_x = 0f;
    string labelString = string.Empty;

    CutscenePlayerLocal playerLynRyne;
    CutscenePlayerLocal playerMadlen;

    [Header("UI")]
    public GUIStyle TextStyle;
    public GameObject BossFightHUD;
    BossFightUI bossFightUI;

    public int winWay = -1;
    public int loseWay = -1;

    /// <summary>
    /// The two players are added once, and the object starts inactive until BossFightActivate.
    /// </summary>
    void Awake()
    {
        playerLynRyne = gameObject.AddComponent<CutscenePlayerLocal>();
        playerMadlen = gameObject.AddComponent<CutscenePlayerLocal>();
        gameObject.SetActive(false);
    }

    public void BossFightActivate()
    {
        gameObject.SetActive(true);

        activate = true;

        bossFightUI = BossFightHUD.GetComponent<BossFightUI>();

        bossFightUI.gameObject.SetActive(true);

        // Madlen starts 5 below her maximum, at 25 of 30.
        MadlenHealthMax = 30;
        MadlenHealth = MadlenHealthMax - 5;

        bossFightUI.Fighter1SetName(ClerkGame.GetText(1002));
        bossFightUI.Fighter1SetMaxHealth(MadlenHealthMax);
        bossFightUI.Fighter1SetHealth(MadlenHealth);

        LynRyneHealthMax = 20;
        LynRyneHealth = LynRyneHealthMax;

        bossFightUI.Fighter2SetName(ClerkGame.GetText(1080));
        bossFightUI.Fighter2SetMaxHealth(LynRyneHealthMax);
        bossFightUI.Fighter2SetHealth(LynRyneHealth);

        PlayerTurn = true;

        
        LynRyneShield = false;
        LynRyneAction = true;

        MadlenPrepare = false;
        // Heal is available at once, scream from the third player turn, and summon from the ninth.
        MadlenHealCooldown = 0;
        MadlenScreamCooldown = 2;
        MadlenSummonCooldown = 8;
        MadlenSummonChild = 0;

        // With these start values LynRyne's first turns go: attack, attack, shield (if Madlen has
        // more than 5 health), steal, power attack.
        LynRyneShieldCooldown = 3;
        LynRynePowerAttackCooldown = 5;
        LynRyneStealCooldown = 4;

        bossFightUI.ShowButtons();
        UpdateButtonText();
    }

    /// <summary>
    /// Chooses LynRyne's move in fixed priority: steal, power attack, shield with heal, then a
    /// basic attack. Each move taken clears LynRyneAction, so the later checks skip. After the move
    /// it pushes both health and maximum values to the bars and ticks Madlen's cooldowns.
    /// </summary>
    void LynRyneTurn()
    {
        
        if (LynRyneShieldCooldown > 0)
        {
            LynRyneShieldCooldown--;
        }

        if (LynRyneStealCooldown > 0)
        {
            LynRyneStealCooldown--;
        }

        if (LynRynePowerAttackCooldown > 0)
        {
            LynRynePowerAttackCooldown--;
        }
        
        // The shield from the previous turn ends here, and the idle pose replaces the ignore pose.
        if (LynRyneShield)
        {
            LynRyneShield = false;

            playerLynRyne.Play(LynRyneIdle);
        }
        
        if (LynRyneAction)
        {
            if (LynRyneStealCooldown == 0)
            {
                // Moves 3 points of maximum health, not current health. For example, maxima 30 and
                // 20 become 27 and 23, and Madlen at 28 is cut to 27; LynRyne's current health is
                // untouched.
                LynRyneHealthMax += 3;
                MadlenHealthMax -= 3;
                
                // Madlen's maximum floors at 0 after repeated steals.
                if (MadlenHealthMax < 0)
                {
                    MadlenHealthMax = 0;
                }
                
                if (MadlenHealth > MadlenHealthMax)
                {
                    MadlenHealth = MadlenHealthMax;
                }

                labelString = ClerkGame.GetText(1070);
                label_x = 0f;

                playerLynRyne.Play(LynRyneTease);
                playerMadlen.Play(MadlenRage);

                LynRyneAction = false;

                Debug.Log("Лин-Райн крадет ХП у Мадлен");

                LynRyneStealCooldown = 4;
            }
        }
        
        if (LynRyneAction)
        {
            if (LynRynePowerAttackCooldown == 0)
            {
                // Removes 80% of Madlen's current health, rounded. Example: 25 gives -20. It
                // kills only at 1 or 2 health, which round to all of it.
                ChangeHealth = -Mathf.RoundToInt(MadlenHealth * 0.8f);


                labelString = ChangeHealth.ToString();
                label_x = -1f;

                MadlenHealth += ChangeHealth;

                playerMadlen.Play(MadlenRage);
                playerLynRyne.Play(LynRyneSpecialAttack);

                LynRyneAction = false;

                Debug.Log("Лин-Райн проводит мощную атаку");

                LynRynePowerAttackCooldown = 6;
            }
        }

        if (LynRyneAction)
        {
            // MadlenHealth > 5 holds the shield back when Madlen is low, so the basic attack runs
            // instead.
            if ((LynRyneShieldCooldown == 0) && (!LynRyneShield) && (MadlenHealth > 5))
            {
                // Heals 40% of LynRyne's maximum, rounded: 20 gives 8, 23 gives 9 (from 9.2). The
                // sum is capped at the maximum.
                ChangeHealth = Mathf.RoundToInt(LynRyneHealthMax * 0.4f);

                
                labelString = ChangeHealth.ToString();
                label_x = 1f;

                LynRyneHealth += ChangeHealth;

                if (LynRyneHealth > LynRyneHealthMax)
                {
                    LynRyneHealth = LynRyneHealthMax;
                }
                LynRyneShield = true;
                
                playerLynRyne.Play(LynRyneIgnore);

                LynRyneShieldCooldown = 4;
                LynRyneAction = false;
                Debug.Log("Лин-Райн игнорит следующую атаку");
            }
        }

        // Fallback move; Range(1, 4) yields 1-3 damage to Madlen.
        if (LynRyneAction)
        {
            ChangeHealth = -Random.Range(1, 4);


            labelString = ChangeHealth.ToString();
            label_x = -1f;

            MadlenHealth += ChangeHealth;
            
            playerMadlen.Play(MadlenTakeDamage);
            playerLynRyne.Play(LynRyneAttack);
        
            LynRyneAction = false;
            Debug.Log("Лин-Райн атакует на 1-3 единицы");
        }

        // Starts the wait for these animations; Update then hands the turn back to the player.
        PauseTime = Time.time;

        // The maxima are sent every turn because the steal may have changed them.
        bossFightUI.Fighter1SetHealth(MadlenHealth);

        bossFightUI.Fighter1SetMaxHealth(MadlenHealthMax);
        bossFightUI.Fighter2SetHealth(LynRyneHealth);

        bossFightUI.Fighter2SetMaxHealth(LynRyneHealthMax);

        // Madlen's cooldowns tick after LynRyne moves, so a counter set during the player's move
        // drops by one before the next player turn.
        if (MadlenScreamCooldown > 0)
        {
            MadlenScreamCooldown--;
        }

        if (MadlenSummonCooldown > 0)
        {
            MadlenSummonCooldown--;
        }

        if (MadlenHealCooldown > 0)
        {
            MadlenHealCooldown--;
        }

    }

    /// <summary>
    /// Applies Madlen's move for buttons 1-4, or ends the fight as a win on 99. A move on cooldown,
    /// or an unknown number, changes nothing and leaves the buttons shown; PlayerTurn is not
    /// checked here.
    /// </summary>
    public void ButtonPressed(int buttonNum)
    {
        switch (buttonNum)
        {
            case 1: //Пинок ребенку
                if (!LynRyneShield)
                {
                    // The kick is always allowed; with 2 children it deals -2 * 3 = -6. The
                    // baby-hold pose plays even when the shield blocks the damage.
                    ChangeHealth = -2 * (1 + MadlenSummonChild);
                    
                    labelString = ChangeHealth.ToString();
                    label_x = 1f;
                    
                    LynRyneHealth += ChangeHealth;
                    
                    playerLynRyne.Play(LynRyneTakeDamage);
                }
                else
                {
                    labelString = ClerkGame.GetText(1004);
                    label_x = 1f;
                }

                playerMadlen.Play(MadlenBabyHold);
                
                // Any move other than the scream drops a wound-up scream.
                MadlenPrepare = false;
                LynRyneAction = true;
                PlayerTurn = false;

                PauseTime = Time.time;

                break;

            case 2: //Крик
                
                // Two-step move. The first press only winds up and leaves the cooldown at 0. The
                // second press releases for 8 times (1 + children) unless the shield is up, then
                // sets the cooldown to 2. A shield LynRyne raises between the two presses blocks
                // the release.
                if (MadlenScreamCooldown == 0)
                {
                    if (!MadlenPrepare)
                    {
                        playerMadlen.Play(MadlenPrepareToScream);

                        labelString = ClerkGame.GetText(1003);
                        label_x = -1f;

                        MadlenPrepare = true;
                    }
                    else
                    {
                        if (!LynRyneShield)
                        {
                            ChangeHealth = -8 * (1 + MadlenSummonChild);
                            
                            labelString = ChangeHealth.ToString();
                            label_x = 1f;
                            
                            LynRyneHealth += ChangeHealth;
                            
                            playerLynRyne.Play(LynRyneTakeDamage);
                        }
                        else
                        {
                            labelString = ClerkGame.GetText(1004);
                            label_x = 1f;
                        }

                        playerMadlen.Play(MadlenScream);
                        
                        MadlenPrepare = false;
                        MadlenScreamCooldown = 2;
                    }

                    PlayerTurn = false;
                    LynRyneAction = true;
                    PauseTime = Time.time;
                }

                break;

            case 3: //Еда
                if (MadlenHealCooldown == 0)
                {
                    // Range(3, 6) gives 3-5, capped at MadlenHealthMax, which steals may have
                    // lowered: at 25 of 27, a roll of 4 gives 27.
                    ChangeHealth = Random.Range(3, 6);
                    labelString = ChangeHealth.ToString();
                    label_x = -1f;
                    MadlenHealth += ChangeHealth;
                    
                    if (MadlenHealth > MadlenHealthMax)
                    {
                        MadlenHealth = MadlenHealthMax;
                    }

                    playerMadlen.Play(MadlenHeal);

                    MadlenHealCooldown = 2;

                    MadlenPrepare = false;
                    PlayerTurn = false;
                    LynRyneAction = true;
                    PauseTime = Time.time;
                }
                
                break;

            case 4: //Параллельный мир
                // Needs cooldown 0 and fewer than MadlenSummonChildMax children. Each summon sets
                // the cooldown to 2 and makes the matching summon pose the new MadlenIdle, so
                // every later idle call replays it.
                if ((MadlenSummonCooldown == 0) && (MadlenSummonChild < MadlenSummonChildMax))
                {
                    MadlenSummonCooldown = 2;
                    MadlenSummonChild++;

                    if (MadlenSummonChild == 1)
                    {
                        playerMadlen.Play(MadlenSummon1);
                        CutscenePlayer.Instance.Play(Summon1);
                        MadlenIdle = MadlenSummon1;
                    }
                    else
                    if (MadlenSummonChild == 2)
                    {
                        playerMadlen.Play(MadlenSummon2);
                        CutscenePlayer.Instance.Play(Summon2);
                        MadlenIdle = MadlenSummon2;
                    }
                    else
                    if (MadlenSummonChild == 3)
                    {
                        playerMadlen.Play(MadlenSummon3);
                        CutscenePlayer.Instance.Play(Summon3);
                        MadlenIdle = MadlenSummon3;
                    }

                    MadlenPrepare = false;
                    PlayerTurn = false;
                    LynRyneAction = true;
                    PauseTime = Time.time;
                }
                
                break;

            // Ends the fight at once as a win; activate is cleared, so the HUD update below is
            // skipped.
            case 99:

                playerMadlen.Play(MadlenIdle);
                playerLynRyne.Play(LynRyneIdle);

                PlayerTurn = false;
                LynRyneAction = false;

                labelString = string.Empty;
                
                activate = false;
                BossFightHUD.SetActive(false);

                LynRyneHealth = 0;

                forkGameDirector.nextActWay = winWay;
                Complete();

                break;
        }



        // Runs only when a move was actually taken: hides the buttons and pushes both healths to
        // the bars.
        if (activate && !PlayerTurn)
        {
            bossFightUI.HideButtons();

            bossFightUI.Fighter1SetHealth(MadlenHealth);
            bossFightUI.Fighter2SetHealth(LynRyneHealth);
        }
    }

    /// <summary>
    /// The kick and scream texts embed the current damage, 2 and 8 times (1 + children), so they
    /// change after each summon. The scream text switches between two entries depending on
    /// MadlenPrepare.
    /// </summary>
    void UpdateButtonText()
    {
        bossFightUI.Button1SetText(string.Format(ClerkGame.GetText(1071), 2 * (1 + MadlenSummonChild)), true);
        
        if (MadlenScreamCooldown == 0)
        {
            if (MadlenPrepare)
            {
                bossFightUI.Button2SetText(string.Format(ClerkGame.GetText(1072), 8 * (1 + MadlenSummonChild)), true);
            }
            else
            {
                
                bossFightUI.Button2SetText(string.Format(ClerkGame.GetText(1073), 8 * (1 + MadlenSummonChild)), true);
            }
        }
        else
        {
            bossFightUI.Button2SetText(string.Format(ClerkGame.GetText(1074), MadlenScreamCooldown), false);
        }

        if (MadlenHealCooldown == 0)
        {
            bossFightUI.Button3SetText(ClerkGame.GetText(1075), true);
        }
        else
        {
            bossFightUI.Button3SetText(string.Format(ClerkGame.GetText(1076), MadlenHealCooldown), false);
        }

        if (MadlenSummonCooldown == 0)
        {
            bossFightUI.Button4SetText(ClerkGame.GetText(1077), true);
        }
        else
        {
            bossFightUI.Button4SetText(string.Format(ClerkGame.GetText(1078), MadlenSummonCooldown), false);
        }

        // Runs after the cooldown branch and overrides it, so at the child limit the summon button
        // stays disabled whatever the cooldown.
        if (MadlenSummonChild == MadlenSummonChildMax)
        {
            bossFightUI.Button4SetText(ClerkGame.GetText(1079), false);
        }
    }

    void OnGUI()
    {
        if (activate)
        {
            GUI.Label(new Rect(Screen.width / 2.0f + label_x * Screen.height / 4.0f, Screen.height / 2.0f, 100, 30), labelString, TextStyle);
        }
    }

    void Update()
    {
        if (activate)
        {
            // Sampled once, before the idle calls below, so both blocks in this frame act on the
            // same value.
            bool playerIdle = (!playerMadlen.IsPlaying && !playerLynRyne.IsPlaying);

            if ((PauseTime > 0) && playerIdle)
            {
                // MadlenIdle may be a summon pose by now; a shielded LynRyne keeps its ignore
                // pose.
                playerMadlen.Play(MadlenIdle);

                if (!LynRyneShield)
                {
                    playerLynRyne.Play(LynRyneIdle);
                }

                // The fight ends only once the animations stop. Resetting PauseTime to 0 keeps the
                // next block from advancing the turn. A Madlen knockout is a loss, and a LynRyne
                // knockout is a win.
                if ((MadlenHealth <= 0) || (LynRyneHealth <= 0))
                {
                    PlayerTurn = false;
                    LynRyneAction = false;

                    PauseTime = 0f;

                    labelString = string.Empty;

                    activate = false;

                    playerMadlen.Play(MadlenIdle);
                    playerLynRyne.Play(LynRyneIdle);
                    BossFightHUD.SetActive(false);

                  

                    if (MadlenHealth <= 0)
                    {
                        MadlenHealth = 0;
                        
                        forkGameDirector.nextActWay = loseWay;
                        Complete();
                       
                    }

                    if (LynRyneHealth <= 0)
                    {
                        LynRyneHealth = 0;
                        forkGameDirector.nextActWay = winWay;
                        Complete();
                    }

                }
            }

            // Turn hand-off: after a player move LynRyneAction is true and LynRyne moves; after
            // LynRyne's move the buttons return, with text refreshed for the ticked cooldowns.
            if ((PauseTime > 0) && playerIdle)
            {
                PauseTime = 0f;

                labelString = string.Empty;

                UpdateButtonText();

                if (activate)
                {
                    if (LynRyneAction)
                    {
                        LynRyneTurn();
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
    /// With fastForward the fight is skipped, and Complete runs at once without setting nextActWay;
    /// otherwise the fight starts.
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

                // If the object is still inactive after SetActive(true), an inactive parent holds
                // it; this is only logged before Complete.
                if(!gameObject.activeInHierarchy)
                {
                    Debug.LogErrorFormat("gameObject '{0}' is not active", name);
                }
            }

            Complete();
        }
        else
        {
            BossFightActivate();
        }
    }

    /// <summary>
    /// Deactivates the object, then sends callbackFunction by SendMessage to the object named
    /// callbackObject. No message is sent if either name is null or empty.
    /// </summary>
    public void Complete()
    {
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
