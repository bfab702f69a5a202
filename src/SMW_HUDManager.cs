/*
 * Runs the in-game HUD as a singleton. Start wires the on-screen controls for the platform. Update
 * then shows queued notifications, refreshes the score and pushes it to a leaderboard, and fades
 * the slow-motion tint. Other code calls in to enter or leave cutscene mode, show or hide
 * controls, switch the counter between humans and a clock, and redraw the health bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class SMW_HUDManager : MonoSingleton<SMW_HUDManager>
{
	public Camera cameraHUD;
	
	public GameObject painFaderObject;
	Material painFaderMat;
	public GameObject slowMoFaderObject;
	Material slowMoFaderMat;
	
	public FigSpriteLabel labelCurrentScore;
	public FigSpriteLabel labelCurrentScoreAdd;
	public FigSprite spriteHumanCount;
	public FigSpriteLabel labelHumanCount;
	
	public FigSpriteLabel pauseButtonLabel;
	
	public Transform spriteTagMachinePrefab;
	public Transform spriteTagHumanPrefab;
	public Transform spriteTagBouncePrefab;
	
	public SMW_FloatingText floatingTextPrefab;
	
	/// <summary>
	/// 1 means no tint. During slow motion it falls toward 0.7, and the tint alpha is 1 minus this
	/// value.
	/// </summary>
	float slowMoFade = 1;
	
	public GameObject player;
	public GameObject playerPool;
	
	public GameObject gameplayHUD;		//The Gameplay hud to show/hide while cutscenes are playing
	
	public GameObject mobileControls;
	
	public FigSpriteLabel labelMobileButtonA;
	public FigButton mobileButtonA;
	public FigSpriteLabel labelMobileButtonB;
	public FigButton mobileButtonB;
	public FigDPAD mobileDPAD;
	
	public SMW_MenuRetry menuRetry;
	public SMW_MenuPowerUp menuUpgrade;
	
	/// <summary>
	/// Important messages wait here in order. Update shows them one at a time, each for two
	/// seconds.
	/// </summary>
	public List<string> notifications = new List<string>();
	public FigSpriteLabel labelNotification;
	float cNotificationTimer;
	
	public FigSprite spriteHealthBG;
	public FigSprite spriteHealthBar;
	/// <summary>
	/// Starts at -1 so that the first UpdateHealthBar call always plays the Bob tween.
	/// </summary>
	float lastHealthMax = -1;
	
	public FigMenu endScreen;
	public FigMenu saleScreen;
	
	public bool playerWasActive;
	
	public bool inCutscene;
	
	/// <summary>
	/// While true, UpdateHumanCount leaves labelHumanCount alone so that UpdateBonusTime can write
	/// a timer into it.
	/// </summary>
	bool isBonus;
	
	/// <summary>
	/// Runs before UpdateSlowMo or UpdateHealthBar can use the cached fader materials.
	/// </summary>
	public void Start()
	{
		painFaderMat = painFaderObject.renderer.material;
		slowMoFaderMat = slowMoFaderObject.renderer.material;
		
		mobileControls = FigPlatformManager.instance.cControls;
		
		// The control roots are mirrored by input type. Without a keyboard the DPad sits under
		// LeftBottom and the A and B buttons under RightBottom; with a keyboard the sides are
		// swapped.
		if(!FigPlatformManager.instance.isKeyboard)
		{
			mobileDPAD = mobileControls.transform.FindChild("LeftBottom").FindChild("DPad").GetComponent<FigDPAD>();
			
			mobileButtonA = mobileControls.transform.FindChild("RightBottom").FindChild("AButton").GetComponent<FigButton>();
			
			mobileButtonB = mobileControls.transform.FindChild("RightBottom").FindChild("BButton").GetComponent<FigButton>();
		}
		else
		{
			mobileDPAD = mobileControls.transform.FindChild("RightBottom").FindChild("DPad").GetComponent<FigDPAD>();
			
			mobileButtonA = mobileControls.transform.FindChild("LeftBottom").FindChild("AButton").GetComponent<FigButton>();
			
			mobileButtonB = mobileControls.transform.FindChild("LeftBottom").FindChild("BButton").GetComponent<FigButton>();
		}
		
		labelMobileButtonA = mobileButtonA.label;
		labelMobileButtonB = mobileButtonB.label;
		
		// Any control mode other than DPAD or Compass leaves the DPad's direction mode as it was.
		if(SMW_DataManager.instance.controlMode == SMW_ControlMode.DPAD)
		{
			mobileDPAD.twoDirectionMode = false;
			mobileDPAD.UpdateVisuals();
		}
		else if(SMW_DataManager.instance.controlMode == SMW_ControlMode.Compass)
		{
			mobileDPAD.twoDirectionMode = true;
			mobileDPAD.UpdateVisuals();
		}
		
		
		// On TV the pause label is blanked and the score and human counter are moved to fixed x
		// positions.
		if(FigPlatformManager.instance.isTV)		//TV Remove the Pause label, because it can't be done
		{
			pauseButtonLabel.text = " ";
			
			labelCurrentScore.transform.localPosition = new Vector3(32, labelCurrentScore.transform.localPosition.y, labelCurrentScore.transform.localPosition.z);
			labelCurrentScoreAdd.transform.localPosition = new Vector3(32, labelCurrentScoreAdd.transform.localPosition.y, labelCurrentScoreAdd.transform.localPosition.z);
			
			spriteHumanCount.transform.localPosition = new Vector3(-88, spriteHumanCount.transform.localPosition.y, spriteHumanCount.transform.localPosition.z);
			labelHumanCount.transform.localPosition = new Vector3(-38, labelHumanCount.transform.localPosition.y, labelHumanCount.transform.localPosition.z);
		}
	}
	
	
	
	public void Update()
	{
		// When the timer has run out, the oldest queued message is shown and removed, and the
		// timer is set to 2 seconds. For example, with two messages queued, the first shows at
		// once, the second after 2 s, and the label hides after 4 s.
		if(cNotificationTimer <= 0)
		{
			if(notifications.Count > 0)
			{
				labelNotification.active = true;
					
				labelNotification.text = notifications[0];
				labelNotification.GetComponent<FigTween>().PlayEvent("Bob");
					
				notifications.RemoveAt(0);
					
				cNotificationTimer = 2;
			}
			else
			{
				labelNotification.active = false;
			}
		}
		else
			cNotificationTimer -= Time.deltaTime;
		
		// The score only refreshes while a player instance exists.
		if(SMW_Player.instance != null)
		{
			UpdateScore();
		}
		
		UpdateSlowMo();
	}
	
	public void FloatingText(string inText, Vector3 inPosition)
	{
		SMW_FloatingText tempText = (SMW_FloatingText)Instantiate(floatingTextPrefab);
		
		tempText.label.text = inText;
		
		tempText.transform.position = new Vector3(inPosition.x, inPosition.y, -10);
	}

	#region In Game
	public void UpdateScore() {
		labelCurrentScore.text = SMW_Player.instance.cScore.ToString();
		// While points are building up, the add label shows them, with a multiplier when more than
		// one was eaten in the air. For example, a buildup of 50 with 3 eaten shows "+50X3".
		if(SMW_Player.instance.scoreBuildup > 0){
			labelCurrentScoreAdd.active = true;
			if(SMW_Player.instance.numberEatenInAir > 1) {
				labelCurrentScoreAdd.text = "+" + SMW_Player.instance.scoreBuildup + "X" + ((SMW_Player.instance.numberEatenInAir == 0) ? "1" : "" + SMW_Player.instance.numberEatenInAir);
			}else{
				labelCurrentScoreAdd.text = "+" + SMW_Player.instance.scoreBuildup;
			}
		}else{
			// The add label is hidden just after this, so the Punch tween plays once, on the first
			// frame after the buildup drops to zero.
			if(labelCurrentScoreAdd.active)
				labelCurrentScore.GetComponent<FigTween>().PlayEvent("Punch");
		
			labelCurrentScoreAdd.active = false;
		}
		
		// The score is pushed every frame to a leaderboard picked by game mode and worm type. Any
		// other mode or type pushes nothing.
		if(SMW_DataManager.instance.gameMode == SMW_GameMode.Classic)
		{
			if(SMW_DataManager.instance.wormType == WormType.Regular)
			{
				FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv", SMW_Player.instance.cScore);
			}
			else if(SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv_Mecha", SMW_Player.instance.cScore);
			}
				
		}
		else if(SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
		{
			if(SMW_DataManager.instance.wormType == WormType.Regular)
			{
				FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Time", SMW_Player.instance.cScore);
			}
			else if(SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Time_Mecha", SMW_Player.instance.cScore);
			}
		}
		
	}
	
	/// <summary>
	/// An important message is queued, and zeroing the timer makes the next Update show it at once
	/// if nothing was waiting. A non-important message shows straight away only when the queue is
	/// empty; otherwise it is dropped, not queued.
	/// </summary>
	public void AddNotification(string inString, bool inImportant)
	{
		if(inImportant)
		{
			if(notifications.Count == 0)
			{
				cNotificationTimer = 0;
			}
			
			notifications.Add(inString);
		}
		else
		{
			
			if(notifications.Count == 0)
			{
				labelNotification.active = true;
					
				labelNotification.text = inString;
				labelNotification.GetComponent<FigTween>().PlayEvent("Bob");
						
				cNotificationTimer = 2;
			}
		}
	}
	
	#region Cutscene Actions
	public void SetCutsceneMode(bool inMode)
	{
		Debug.Log("Set CS Mode: " + inMode);
		inCutscene = inMode;
		
		if(inMode == true)
		{
			HideGameplayHUD();
			HideControls();
			
			// The player's active state is recorded so that leaving cutscene mode reactivates only
			// a player that was active. This relies on a call with true coming before the call
			// with false.
			playerWasActive = player.active;
			
			if(playerWasActive == true)
			{
				player.active = false;
				playerPool.active = false;
			}
		}
		else
		{
			ShowGameplayHUD();
			ShowControls();
			if(playerWasActive == true)
			{
				player.active = true;
				playerPool.active = true;
				
				// Leaving a cutscene also takes the camera back from whatever the cutscene aimed
				// it at.
				SMW_PlayerCamera.instance.targetObj = player.transform;
			}
		}
	}
	
	/// <summary>
	/// Sends A, B and DPad input to one responder.
	/// </summary>
	public void AssignControlsTarget(FigInputResponder inResponder)
	{
		mobileButtonA.targetResponder = inResponder;
		mobileButtonB.targetResponder = inResponder;
		mobileDPAD.targetResponder = inResponder;
	}
	
	public void HideGameplayHUD()
	{
		gameplayHUD.active = false;
	}
	
	public void HideDPAD()
	{
		mobileDPAD.active = false;
	}
	
	public void HideButtonA()
	{
		mobileButtonA.active = false;
	}
	
	public void HideButtonB()
	{
		mobileButtonB.active = false;
	}
	
	
	
	public void ShowGameplayHUD()
	{
		gameplayHUD.active = true;
	}
	
	public void ShowDPAD()
	{
		mobileDPAD.active = true;
	}
	
	public void ShowButtonA()
	{
		mobileButtonA.active = true;
	}
	
	public void ShowButtonB()
	{
		mobileButtonB.active = true;
	}
	
	public void DisableButtonA()
	{
		mobileButtonA.DisableButton();
	}
	
	public void DisableButtonB()
	{
		mobileButtonB.DisableButton();
	}
	
	public void  EnableButtonA()
	{
		mobileButtonA.EnableButton();
	}

	public void EnableButtonB()
	{
		mobileButtonB.EnableButton();
	}
	
	public void SetButtonALabel(string inString)
	{
		labelMobileButtonA.text = inString;
	}
	
	public void SetButtonBLabel(string inString)
	{
		labelMobileButtonB.text = inString;
	}
	#endregion

	#endregion

	#region Controls
	public void ShowControls()
	{
		Debug.Log("Show controls");
		mobileControls.active = true;
	}

	public void HideControls()
	{
		mobileControls.active = false;
	}
	#endregion

	#region UI Menus
	public void ShowRetryMenu()
	{
		menuRetry.Show();
	}

	public void ShowUpgradeMenuWithText(string inName, string inDescription, string inInstructions)
	{
		// The controls are hidden first so input does not reach the game while the upgrade menu is
		// up.
		HideControls();
		
		menuUpgrade.labelName.text = inName;
		menuUpgrade.labelDescription.text = inDescription;
		menuUpgrade.labelInstructions.text = inInstructions;
		
		menuUpgrade.Show();
	}
	#endregion
	
	/// <summary>
	/// Boss mode hides the counter. Time attack or bonus mode shows a clock and sets isBonus.
	/// Otherwise the counter shows the human icon and is made visible again.
	/// </summary>
	public void SetCountMode()
	{
		if(SMW_Spawner.instance.cBossMode == true)
		{
			spriteHumanCount.active = false;
			labelHumanCount.active = false;
		}
		else if(SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
		{
			isBonus = true;
			spriteHumanCount.SetAnimWithName("Clock", false, 1);
		}
		else
		{
			if(SMW_Spawner.instance.cBonusMode == true)
			{
				isBonus = true;
				spriteHumanCount.SetAnimWithName("Clock", false, 1);
			}
			else
			{
				isBonus = false;
				spriteHumanCount.active = true;
				spriteHumanCount.SetAnimWithName("Human", false, 1);
			}
		}
	}
	
	public void  UpdateHumanCount()
	{
		if(spriteHumanCount.active)
		{
			if(!isBonus)
			{
				// The label is padded to two digits by D2: 10 before growing minus 3 eaten gives
				// "X07".
				int humansLeft = SMW_Player.instance.humansBeforeGrow - SMW_Player.instance.humansCurrent;
			
				labelHumanCount.text = "X" + humansLeft.ToString("D2");
				spriteHumanCount.GetComponent<FigTween>().PlayEvent("ShakeSprite");
			}
		}
	}
	
	public void  UpdateBonusTime()
	{
		labelHumanCount.text = "" + SMW_Spawner.instance.lastSetBonusModeTimer;
	}
	
	public void UpdateSlowMo()
	{
		// The tint drops 1 per second and stops at 0.7, so after 0.3 s of slow motion it reaches
		// its full blue alpha of 0.3. Afterwards it climbs back to 1 at the same rate, and only
		// then is the fader hidden.
		if(FigGame.instance.slowMoMult < 1)
		{
			slowMoFaderObject.active = true;
			slowMoFade = Mathf.Max(0.7f, slowMoFade - Time.deltaTime);
			slowMoFaderMat.color = new Color(0, 0, 1, 1-slowMoFade);
		}else
		if(slowMoFade < 1)
		{
			slowMoFaderObject.active = true;
			slowMoFade = Mathf.Min(1, slowMoFade + Time.deltaTime);
			slowMoFaderMat.color = new Color(0, 0, 1, 1-slowMoFade);
		}else
		{
			slowMoFaderObject.active = false;
		}
	}
	
	public void UpdateHealthBar()
	{
		// One background block per 20 max health; for example, 100 max health gives 5 blocks.
		float maxBlocks = SMW_Player.instance.healthMax / 20f;
		// Floored at 0.01 so the bar never reaches zero width.
		float healthPercent = Mathf.Max(0.01f, (float)SMW_Player.instance.health / (float)SMW_Player.instance.healthMax);
		
		if(SMW_Player.instance.healthMax != lastHealthMax)
		{
			spriteHealthBG.GetComponent<FigTween>().PlayEvent("Bob");
			lastHealthMax = SMW_Player.instance.healthMax;
		}
		if(healthPercent <= 0.35f)
		{
			spriteHealthBar.color = new Color(1, 0, 0, 1);
			painFaderObject.active = true;
			// The pain overlay fades in below 35%: 35% gives alpha 0, 17.5% gives 0.25, and the 1%
			// floor gives about 0.49.
			painFaderMat.color = new Color(1, 0, 0, ((1-healthPercent / 0.35f)*0.5f));
			
			spriteHealthBG.GetComponent<FigTween>().PlayEvent("BobDying");
		}else if(healthPercent <= 0.5f)
		{
			painFaderObject.active = false;
			spriteHealthBar.color = new Color(1, 1, 0, 1);
		}else{
			painFaderObject.active = false;
			spriteHealthBar.color = new Color(0, 1, 0, 1);
			spriteHealthBar.dirtyColors = true;
			spriteHealthBar.Refresh(true);
		}
		spriteHealthBG.scale9Stretch = new Vector2(maxBlocks, 1);
		// The bar uses two stretch units per block. With 100 max and 60 health this is 0.6 × 5 × 2
		// = 6, and with 5 background blocks the bar's x is -16 × 5 = -80.
		spriteHealthBar.scale9Stretch = new Vector2(healthPercent*maxBlocks * 2, 2);
		spriteHealthBar.transform.localPosition = new Vector3(-16 * spriteHealthBG.scale9Stretch.x, 0, -5);
	}
}
