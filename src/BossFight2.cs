/*
 * Runs a turn-based duel between Feste and Lazy as an IAct, ending by writing winWay or loseWay
 * into forkGameDirector.nextActWay. Play stores a callback, then either completes at once or calls
 * BossFightActivate, which resets both fighters and shows the HUD buttons. ButtonPressed applies
 * Feste's move and sets PauseTime. Update waits until both cutscene players stop, checks for a
 * knockout, then runs LazyTurn. After Lazy's animation ends, Update hands the turn back and
 * re-shows the buttons. Cooldowns, bonuses and labels are fields shared by all these methods.
 */
using UnityEngine;


public class BossFight2 : MonoBehaviour, IAct
{
	private bool activate;

	private int FesteHealth = 10;
	private int FesteMaxHealth = 10;
	
	[Header("Characters")]
	public GameObject ObjFeste;
	
	/// <summary>
	/// Feste's cooldowns count Lazy turns: each LazyTurn decrements them, and a move is usable at
	/// zero. Running starts at 1 and jumping at 2, so they first open on Feste's second and third
	/// turns.
	/// </summary>
	private int FesteSittingCooldown;
	private int FesteRunningCooldown = 1;
	private int FesteJumpingCooldown = 2;
	
	/// <summary>
	/// Bonuses that grow during the fight: Jump adds one damage to every later attack, Dance adds
	/// one heal to every later Run.
	/// </summary>
	private int AdditionalDamage;
	private int AdditionalHeal;
	
	
	private int LazyHealth = 50;
	
	public GameObject ObjLazy;
	
	private bool LazyAction = true;
	/// <summary>
	/// Raised by Lazy's fake death. The next player move deals no damage, and LazyTurn clears the
	/// flag at its start, so it blocks exactly one move.
	/// </summary>
	private bool LazyShield;
	
	/// <summary>
	/// These starting values fix Lazy's first turns: turn 1 puppy eyes, turn 2 hysteria, turn 3
	/// sleep if health is 45 or less (otherwise puppy eyes), turn 4 fake death.
	/// </summary>
	private int LazySleepCooldown = 3;
	private int LazyFakeDeathCooldown = 4;
	private int LazyHyseriaCooldown = 2;
	private int LazyEnlargeCooldown = 6;
	private int LazyEnlarge;
		
	public int winWay = -1;
	public int loseWay = -1;
	
	private bool PlayerTurn = true;
	
	[Header("Feste's Animations")]
	public CutsceneDesc festeIdle;
	public CutsceneDesc festeSit;
	public CutsceneDesc festeRun;
	public CutsceneDesc festeJump;
	public CutsceneDesc festeTurns;
	
	[Header("Lazy's Animations")]
	public CutsceneDesc lazyIdle;
	public CutsceneDesc lazyEnlarge;
	public CutsceneDesc lazyFakeDeath;
	public CutsceneDesc lazyPanic;
	public CutsceneDesc lazySleep;
	public CutsceneDesc lazyPuppyEye;
	public CutsceneDesc lazyTakeDamage;
	
	public ForkGameDirector forkGameDirector;
	
	/// <summary>
	/// Time.time of the last move that started animations. Nonzero means Update must wait for both
	/// cutscene players to finish and then advance the turn.
	/// </summary>
	private float PauseTime = 0;
	
	string LabelFesteString = string.Empty;
	string LabelLazyString = string.Empty;

	private int ChangeHealth;
	
	public GUIStyle TextStyle;
	
	public GameObject BossFightHUD;
	private BossFightUI bossFightUI;
	
	private CutscenePlayerLocal playerFeste;
	private CutscenePlayerLocal playerLazy;

	private string callbackObject;
	private string callbackFunction;

	private void Awake()
	{
		playerFeste = gameObject.AddComponent<CutscenePlayerLocal>();
		playerLazy = gameObject.AddComponent<CutscenePlayerLocal>();
		gameObject.SetActive(false);
	}

	public void BossFightActivate()
	{
		bossFightUI = BossFightHUD.GetComponent<BossFightUI>();
		gameObject.SetActive(true);
		activate = true;
		bossFightUI.gameObject.SetActive(true);
		
		PlayerTurn = true;
		LazyShield = false;
		
		FesteHealth = 10;
		bossFightUI.Fighter1SetName(ClerkGame.GetText(1001));
		bossFightUI.Fighter1SetMaxHealth(FesteHealth);
		bossFightUI.Fighter1SetHealth(FesteHealth);
		
		FesteSittingCooldown = 0;
		FesteRunningCooldown = 1;
		FesteJumpingCooldown = 2;
		AdditionalDamage = 0;
		AdditionalHeal = 0;
		
		FesteMaxHealth = 10;
		
		LazyHealth = 50;
		bossFightUI.Fighter2SetName(ClerkGame.GetText(1024));
		bossFightUI.Fighter2SetMaxHealth(LazyHealth);
		bossFightUI.Fighter2SetHealth(LazyHealth);
		
		LazySleepCooldown = 3;
		LazyFakeDeathCooldown = 4;
		LazyHyseriaCooldown = 2;
		LazyEnlargeCooldown = 6;
		LazyEnlarge = 0;
		
		// Negative x mirrors the sprite. Each Enlarge adds 0.1 to every axis's magnitude, so -1.7
		// becomes -1.8 and stays mirrored.
		ObjLazy.transform.localScale = new Vector3(-1.7f, 1.7f, 1.7f);
		
		bossFightUI.ShowButtons();
		UpdateButtonText();
	} 
	
	/// <summary>
	/// Ticks Lazy's cooldowns, then performs the first ready action in priority order: enlarge,
	/// fake death, hysteria, sleep, with puppy eyes as the fallback. Clearing LazyAction in each
	/// branch lets only one action run per turn.
	/// </summary>
	private void LazyTurn()
	{
		LazyShield = false;
		
		if(0 < LazySleepCooldown)
		{
			LazySleepCooldown--;
		}
		if(0 < LazyFakeDeathCooldown)
		{
			LazyFakeDeathCooldown--;
		}
		if(0 < LazyHyseriaCooldown)
		{
			LazyHyseriaCooldown--;
		}
		if(0 < LazyEnlargeCooldown)
		{
			LazyEnlargeCooldown--;
		}
		
		if(LazyAction && (LazyEnlargeCooldown == 0))
		{
			LazyAction = false;
			Debug.Log("Увеличение");
			
			playerLazy.Play(lazyEnlarge, false);	
			LazyEnlarge += 1;
			LazyEnlargeCooldown = 7;
			LabelLazyString = ClerkGame.GetText(1023);
			ObjLazy.transform.localScale += new Vector3(-0.1f, 0.1f, 0.1f);
		}
		if(LazyAction && (LazyFakeDeathCooldown == 0))
		{
			LazyAction = false;
			Debug.Log("Лень притворяется мертвой");
			
			playerLazy.Play(lazyFakeDeath, false);	
			LazyShield = true;
			LazyFakeDeathCooldown = 5;
		}
		
		if(LazyAction && (LazyHyseriaCooldown == 0))
		{
			LazyAction = false;
			Debug.Log("Лень устраивает истерику (1-5 урон)");
			
			playerLazy.Play(lazyPanic, false);	
			LazyHyseriaCooldown = 3;
			// Random.Range with int arguments excludes the upper bound, so damage is 1 to 4 plus
			// LazyEnlarge. ChangeHealth is negative, which gives a label such as -3.
			ChangeHealth = -Random.Range(1, 5) - LazyEnlarge;
			FesteHealth += ChangeHealth;
			LabelFesteString = string.Format("{0}{1}", (0 <= ChangeHealth) ? "+" : "-", Mathf.Abs(ChangeHealth));
		}
		
		// While Lazy is above 45 health, sleep is skipped even at cooldown zero and the turn falls
		// through to puppy eyes. Healing is capped at the starting 50.
		if(LazyAction && (LazySleepCooldown == 0) && (LazyHealth <= 45))
		{
			LazyAction = false;
			Debug.Log("Лень спит. Восстановление +5.");
			
			playerLazy.Play(lazySleep, false);	
			LazySleepCooldown = 5;
			LazyHealth += 5 + LazyEnlarge;
			if(50 < LazyHealth)
			{
				LazyHealth = 50;
			}
			LabelLazyString = "+" + (5 + LazyEnlarge);
		}
		
		if(LazyAction)
		{
			LazyAction = false;
			Debug.Log("Лень строит жалобные глаза (2 урон)");
			
			playerLazy.Play(lazyPuppyEye, false);	
			FesteHealth -= 2 + LazyEnlarge;
			LabelFesteString = "-" + (2 + LazyEnlarge);
		}
		
		PauseTime = Time.time;
		bossFightUI.Fighter1SetHealth(FesteHealth);
		bossFightUI.Fighter2SetHealth(LazyHealth);
		
		// Feste's cooldowns tick here, once per full round. Sit and Run, set to 2, skip one player
		// turn, and Jump, set to 3, skips two.
		if(0 < FesteSittingCooldown)
		{
			FesteSittingCooldown--;
		}
		if(0 < FesteRunningCooldown)
		{
			FesteRunningCooldown--;
		}
		if(0 < FesteJumpingCooldown)
		{
			FesteJumpingCooldown--;
		}
	}
	
	/// <summary>
	/// Buttons 1 to 3 act only when their cooldown is zero; otherwise nothing changes and it stays
	/// the player's turn. Each move deals 1 + AdditionalDamage to Lazy unless shielded, sets
	/// LazyAction and starts the pause. Button 99 ends the fight at once as a win.
	/// </summary>
	public void ButtonPressed(int buttonNum)
	{
		switch(buttonNum)
		{
		case 1:
			if(FesteSittingCooldown == 0)
			{
				// Feste sits for 2 turns. -1 pt damage (on Lazy) and +3 max heath pt (on Feste).
				playerFeste.Play(festeSit, false);	
				PlayerTurn = false;
				FesteSittingCooldown = 2;
				LazyAction = true;
				PauseTime = Time.time;
				// Sit raises only the cap; Feste's current health is left as it is.
				FesteMaxHealth += 3;
				LabelFesteString = string.Format(ClerkGame.GetText(1020), "+3");
				if(!LazyShield)
				{
					LazyHealth -= 1 + AdditionalDamage;
					LabelLazyString = "-" + (1 + AdditionalDamage);
					playerLazy.Play(lazyTakeDamage, false);
				}
				else
				{
					LabelLazyString = ClerkGame.GetText(1004);
				}
			}
			break;
		case 2:
			if(FesteRunningCooldown == 0)
			{
				// Feste runs, and heal himself at 1 pt. -1 pt damage (on Lazy) and +1 heath pt (on Feste).
				playerFeste.Play(festeRun, false);	
				FesteRunningCooldown = 2;
				LazyAction = true;
				PauseTime = Time.time;
				PlayerTurn = false;
				if(!LazyShield)
				{
					LazyHealth -= 1 + AdditionalDamage;
					LabelLazyString = "-" + (1 + AdditionalDamage);
					playerLazy.Play(lazyTakeDamage, false);
				}
				else
				{
					LabelLazyString = ClerkGame.GetText(1004);
				}
				FesteHealth += 1 + AdditionalHeal;
				if(FesteMaxHealth < FesteHealth)
				{
					FesteHealth = FesteMaxHealth;
				}
				LabelFesteString = "+" + (1 + AdditionalHeal);
			}
			break;
		case 3:
			if(FesteJumpingCooldown == 0)
			{
				// Feste jumps: damages Lazy and raises his damage by 1 pt for the following turns.
				playerFeste.Play(festeJump, false);	
				FesteJumpingCooldown = 3;
				LazyAction = true;
				PauseTime = Time.time;
				PlayerTurn = false;
				if(!LazyShield)
				{
					LazyHealth -= 1 + AdditionalDamage;
					LabelLazyString = "-" + (1 + AdditionalDamage);
					playerLazy.Play(lazyTakeDamage, false);
				}
				else
				{
					LabelLazyString = ClerkGame.GetText(1004);
				}
				// Raised after this hit, so the jump itself still deals the old amount.
				AdditionalDamage++;
				LabelFesteString = string.Format(ClerkGame.GetText(1021), "+1");
			}
			break;
		case 4:
			// Feste dance godlike Irish dance. +1 refreshhing (on Feste) every turn.
			playerFeste.Play(festeTurns, false);	
			LazyAction = true;
			PauseTime = Time.time;
			PlayerTurn = false;
			if(!LazyShield)
			{
				LazyHealth -= 1 + AdditionalDamage;
				LabelLazyString = "-" + (1 + AdditionalDamage);
				playerLazy.Play(lazyTakeDamage, false);
			}
			else
			{
				LabelLazyString = ClerkGame.GetText(1004);
			}
			AdditionalHeal++;
			LabelFesteString = string.Format(ClerkGame.GetText(1022), "+1");
			break;
		case 99:
			playerFeste.Play(festeIdle, false);
			playerLazy.Play(lazyIdle, false);
			PlayerTurn = false;
			LazyAction = false;
			LabelFesteString = string.Empty;
			LabelLazyString = string.Empty;
			activate = false;
			BossFightHUD.SetActive(false);
			LazyHealth = 0;
			forkGameDirector.nextActWay = winWay;
			Complete();
			break;
		}

		// Only a move that was actually taken hides the buttons and pushes new health values to
		// the HUD.
		if(activate && !PlayerTurn)
		{
			bossFightUI.HideButtons();
			bossFightUI.Fighter1SetHealth(FesteHealth);
			bossFightUI.Fighter1SetMaxHealth(FesteMaxHealth);
			bossFightUI.Fighter2SetHealth(LazyHealth);
		}
	}
	
	private void UpdateButtonText()
	{
		if(FesteSittingCooldown == 0)
		{
			bossFightUI.Button1SetText(string.Format(ClerkGame.GetText(1013), 1 + AdditionalDamage), true);
		}
		else
		{
			bossFightUI.Button1SetText(string.Format(ClerkGame.GetText(1014), FesteSittingCooldown), false);
		}
		
		if(FesteRunningCooldown == 0)
		{
			bossFightUI.Button2SetText(string.Format(ClerkGame.GetText(1015), 1 + AdditionalDamage, 1 + AdditionalHeal), true);
		}
		else
		{
			bossFightUI.Button2SetText(string.Format(ClerkGame.GetText(1016), FesteRunningCooldown), false);
		}
		
		if(FesteJumpingCooldown == 0)
		{
			bossFightUI.Button3SetText(string.Format(ClerkGame.GetText(1017), 1 + AdditionalDamage), true);
		}
		else
		{
			bossFightUI.Button3SetText(string.Format(ClerkGame.GetText(1018), FesteJumpingCooldown), false);
		}

		bossFightUI.Button4SetText(string.Format(ClerkGame.GetText(1019), 1 + AdditionalDamage), true);
	}

	void OnGUI()
	{
		if (activate)
		{
			// The labels sit on either side of screen centre, offset by a third of the screen
			// height. Feste's is at 60 percent of the height and Lazy's at 40 percent, measured
			// down from the top in GUI coordinates.
			GUI.Label(new Rect(Screen.width / 2f - Screen.height / 3.0f, Screen.height * 0.6f, 100, 30), LabelFesteString, TextStyle);
			GUI.Label(new Rect(Screen.width / 2f + Screen.height / 3.0f, Screen.height * 0.4f, 100, 30), LabelLazyString, TextStyle);
		}
	}

	void Update()
	{
		if (activate) {
			bool isNotPlaying = !playerFeste.IsPlaying && !playerLazy.IsPlaying;
			if (0 < PauseTime && isNotPlaying)
			{
				// While shielded, Lazy is left in the fake death animation instead of returning to
				// idle.
				if(!LazyShield)
				{
					playerLazy.Play(lazyIdle, false);	
				}
				playerFeste.Play(festeIdle, false);	
			}

			// The knockout check runs before the next turn starts. Clearing PauseTime and activate
			// keeps the block below from running LazyTurn or re-showing the buttons.
			if (FesteHealth <= 0 || LazyHealth <= 0) {

				PlayerTurn = false;
				LazyAction = false;
				LabelFesteString = string.Empty;
				LabelLazyString = string.Empty;
				PauseTime = 0;
				activate = false;
				BossFightHUD.SetActive(false);
				playerFeste.Play(festeIdle, false);
				playerLazy.Play(lazyIdle, false);

				if (FesteHealth <= 0)
				{
					FesteHealth = 0;
					forkGameDirector.nextActWay = loseWay;
					Complete();
				}

				if (LazyHealth <= 0)
				{
					LazyHealth = 0;
					forkGameDirector.nextActWay = winWay;
					Complete();
				}
			}

			if (0 < PauseTime && isNotPlaying)
			{
				PauseTime = 0;
				LabelFesteString = string.Empty;
				LabelLazyString = string.Empty;

				// When this runs after Lazy's turn, the buttons show cooldowns already decremented
				// by LazyTurn.
				UpdateButtonText();
				
				if(activate)
				{
					if (LazyAction)
					{
						// LazyTurn clears LazyAction and sets PauseTime again. The next time the
						// animations finish, this branch hands the turn to the player.
						LazyTurn();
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
	/// With fastForward, the object is activated only long enough for Complete to fire the
	/// callback, so the fight is skipped. Otherwise the fight starts, and Complete is called later
	/// from Update or by button 99.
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
				if (!gameObject.activeInHierarchy)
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
	/// Deactivates the fight and, when both callback strings are set, sends the stored message to
	/// the object found by that name.
	/// </summary>
	public void Complete()
	{
		gameObject.SetActive(false);

		if (!string.IsNullOrEmpty(callbackObject) && !string.IsNullOrEmpty(callbackFunction)) {
			var go = GameObject.Find(callbackObject);
			go.SendMessage(callbackFunction);
		}
	}
	
	public string GetName()
	{
		return name;
	}
}
