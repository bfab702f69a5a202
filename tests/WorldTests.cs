/*
 * Each test loads SMW_Main through LoadMain, with saved values as name/value pairs, and gets the
 * worm from Hatch. It then puts actors, projectiles or the worm straight at chosen positions and
 * steps the engine with Run or Until. Until steps only while its condition is false, fails the
 * test after its frame limit, and returns the frames taken, so it serves both for waiting and for
 * timing. Find also reaches inactive objects; Live sees only active ones, so a destroyed or
 * pooled-away object leaves it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The world around the worm: actors, the boss, present bombs, pause, power-up card, HUD, ending, speech bubbles,
// effects, skin and analytics, then damage, weakpoints and the ending nuke: SMW_Main is built by the host's scene
// code, driven by typed commands and the game's own entry points.
public class WorldTests : GameTestKit
{
	static T Find<T>(string name = null) where T : Component
	{
		// With no name given, the first object of the type is returned; First throws if nothing
		// matches.
		return Resources.FindObjectsOfTypeAll(typeof(T)).Cast<T>().First(c => name == null || c.name == name);
	}

	static T[] Live<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	static string State(SMW_ActorBase actor)
	{
		// The name of the node the actor's state machine is in, such as "Walk" or "Patrol".
		return actor.machine.currentStateNode.name;
	}

	// Runs frames until the condition holds (at most max frames) and returns the frames it took.
	static int Until(Func<bool> condition, int max)
	{
		int frames = 0;
		// The condition is checked before each step, so a condition already true returns 0; one
		// that becomes true after three steps returns 3.
		while (!condition() && frames < max)
		{
			Engine.Step();
			frames++;
		}
		Assert.True(condition(), "condition not met in " + max + " frames");
		return frames;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Positions count as equal within 5 units; the message shows both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 5, expected + " != " + actual);
	}

	static Vector3 Mouth(SMW_Player worm)
	{
		// Projectiles are put at this point to hit the worm.
		return worm.mouthRigidbody.transform.position;
	}

	[Fact]
	public void ActorsWalkRunParachuteDrillDropOthersAndShootBulletsRocketsAndMinesAtTheSurfacingWorm()
	{
		LoadMain("ShowIntro", 0, "ProgressionName", "Standard_Adventure", "Level", 3);
		SMW_Player worm = Hatch();
		// The first live actor whose name starts with the given text.
		Func<string, SMW_ActorBase> actor = name => Live<SMW_ActorBase>().First(a => a.name.StartsWith(name));
		SMW_ActorBase hick = actor("RedNeck1"), truck = actor("Truck"), cow = actor("Cow"), chute = actor("Parachuter"), driller = actor("Driller");
		Assert.Equal("Walk", State(hick));
		Assert.Equal("Patrol", State(truck));
		Assert.Equal("Walk", State(cow));
		Assert.Equal(1f, Mathf.Abs(cow.wrapTrans.xSpeed));
		// The chopper's parachuter floats down near the worm; stage 1's other vehicles patrol close by.
		Assert.Equal("Parachute", State(chute));
		// Culled while far off, then horizontally in view but above it, the parachuter runs on.
		Vector3 cam = Camera.main.transform.position;
		// A thousand units to the side of the camera, the parachuter's state machine is switched
		// off.
		chute.transform.position = new Vector3(cam.x + 1000, cam.y + 250, 0);
		Run("wait 1");
		Assert.False(chute.machine.enabled);
		chute.transform.position = new Vector3(cam.x, cam.y + 250, 0);
		Run("wait 1");
		Assert.True(chute.machine.enabled);
		// Placed 30 to the worm's left at height 40, so it lands near the worm.
		chute.transform.position = new Vector3(worm.posX - 30, 40, 0);
		string[] vehicles = { "RocketTank", "Launcher", "MineLayer", "Driller" };
		for (int i = 0; i < vehicles.Length; i++)
			actor(vehicles[i]).transform.position = new Vector3(worm.posX - 220 + 50 * i, 16, 0);

		Launch(worm);
		// Once the worm surfaces, the redneck's speed goes from walking to 3 and he runs away to
		// the worm's right.
		Until(() => hick.wrapTrans.xSpeed == 3, 30);
		Assert.Equal("Run", State(hick));
		Assert.True(hick.transform.position.x > worm.transform.position.x);
		Assert.Equal("Shoot", State(truck));
		// The driller goes under the ground (64 down or deeper) while the parachuter lands and
		// walks.
		Until(() => State(driller) == "Underground" && State(chute) == "Walk", 120);
		Assert.True(driller.transform.position.y <= -64);
		Until(() => Live<SMW_Projectile_Bullet>().Length > 0 && Live<SMW_Projectile_Tank_Rocket>().Length > 0
			&& Live<SMW_Projectile_Homing_Rocket>().Length > 0 && Live<SMW_Projectile_Mine>().Length > 0, 120);
		worm.invincible = true;
		// Each of the three shots moved onto the mouth costs exactly 10 health.
		foreach (Component shot in new Component[] { Live<SMW_Projectile_Tank_Rocket>()[0], Live<SMW_Projectile_Homing_Rocket>()[0], Live<SMW_Projectile_Mine>()[0] })
		{
			int health = worm.health;
			shot.transform.position = Mouth(worm);
			Run("wait 2");
			Assert.Equal(health - 10, worm.health);
		}
		// After the worm goes back underground, the truck leaves "Shoot" for "Patrol".
		Until(() => worm.transform.position.y < -40, 300);
		Engine.RunFrames(2);
		Assert.Equal("Patrol", State(truck));
	}

	[Fact]
	public void EachStageAttacksBeforeItsWeakpointsCanFall_MinesBounceAndHurtOnContact_BeamsHurt_TheSantaHeadBringsTheEndScreen()
	{
		LoadMain("ProgressionName", "Standard_Adventure", "Stage", 2, "Level", 3);
		SMW_Player worm = Hatch();
		worm.invincible = true;
		Assert.True(SMW_Spawner.instance.cBossMode);
		Assert.False(SMW_HUDManager.instance.spriteHumanCount.gameObject.activeSelf || SMW_HUDManager.instance.labelHumanCount.gameObject.activeSelf);
		SMW_GiantRobot robot = Live<SMW_GiantRobot>().Single();
		// The attack object looked for in robot stages 1 to 4.
		string[] attacks = { "Rock", "BouncyMine", "RobotMissile", "BeamL" };
		bool bounced = false;
		Vector3 at = Vector3.zero;
		for (int stage = 1; stage <= 4; stage++)
		{
			Until(() => robot.Stage == stage, 400);
			SMW_Weakpoints[] open = robot.GetComponentsInChildren<SMW_Weakpoints>().Where(w => w.isOpen).ToArray();
			// Open weakpoints per stage: 3, 3, 2, then 1.
			Assert.Equal(stage == 3 ? 2 : stage == 4 ? 1 : 3, open.Length);
			Assert.Equal(stage == 4, open.Any(w => w.name == "SantaHead"));
			// The walk starts at the first open weakpoint of stage 1; later stages go on from
			// where the last one ended.
			if (stage == 1)
				at = open[0].transform.position;
			// The mouth goes from weakpoint to weakpoint, nearest first, at the worm's top speed (15 a 30 fps frame): the
			// stage's attack comes before its last weakpoint falls.
			bool attacked = false;
			while (open.Any(w => w.gameObject.activeSelf))
			{
				// An attack object may be named as its prefab or carry the "(Clone)" suffix of an
				// instance.
				if (!attacked && (GameObject.Find(attacks[stage - 1]) ?? GameObject.Find(attacks[stage - 1] + "(Clone)")) != null)
				{
					attacked = true;
					if (stage == 4)
					{
						// The beams hurt the worm on contact, and so does a mine (which has bounced, not gone off on the robot).
						int health = worm.health;
						at = robot.beamEyeR.transform.position;
						// Speed 0 keeps the worm where it is put; it only faces upward.
						Fly(worm, at.x, at.y, 90, 0);
						Run("wait 5");
						Assert.Equal(health - robot.beamEyeR.GetComponent<SMW_Beam>().damageAmount, worm.health);
						Assert.True(bounced);
						SMW_GiantRobot_BouncyMines mine = Live<SMW_GiantRobot_BouncyMines>()[0];
						mine.transform.position = worm.transform.position;
						Run("wait 2");
						Assert.False(mine.gameObject.activeSelf);
						Assert.Equal(health - robot.beamEyeR.GetComponent<SMW_Beam>().damageAmount - mine.damageAmount, worm.health);
					}
				}
				// Steps toward the nearest still-active weakpoint, at most 7.5 per frame: 20 away
				// moves 7.5 along the way, 5 away arrives at once.
				Vector3 way = open.Where(w => w.gameObject.activeSelf).Select(w => w.transform.position - at).OrderBy(v => v.magnitude).First();
				at += way.magnitude < 7.5f ? way : way.normalized * 7.5f;
				Fly(worm, at.x, at.y, 90, 0);
				Engine.Step();
				// A mine counts as bounced once it is at height 0 and moving up.
				bounced |= Live<SMW_GiantRobot_BouncyMines>().Any(m => m.transform.position.y == 0 && m.ySpeed > 0);
			}
			Assert.True(attacked);
		}
		// The robot must be dead within 5 frames of its last weakpoint falling.
		Until(() => robot.machine.currentStateNode.name == "Dead", 5);
		Assert.True(SMW_HUDManager.instance.inCutscene);
		Assert.True(SMW_CutsceneControl.instance.warningObject.activeSelf);
		SMW_SantaHead head = null;
		Until(() => (head = Live<SMW_SantaHead>().FirstOrDefault()) != null, 120);
		// Once the Santa head appears, the camera follows it.
		Assert.Same(head.transform, SMW_PlayerCamera.instance.targetObj);
		Assert.False(SMW_HUDManager.instance.endScreen.gameObject.activeSelf);
		Until(() => SMW_HUDManager.instance.endScreen.gameObject.activeSelf, 600);
		Assert.False(head.gameObject.activeSelf);
	}

	[Fact]
	public void PresentBombFallsLandsRaisesItsColumnCountsDown_LeapingThroughTheColumnHurtsAndDeflectsTheWorm()
	{
		LoadMain("ShowIntro", 0);
		SMW_Player worm = Hatch();
		worm.invincible = true;
		// A bomb dropped beside the worm falls, lands at 16 and raises its column of four fireballs.
		Func<SMW_Santa_PresentBomb> land = () =>
		{
			// The spawn height given is 0, but the bomb appears at 640 and falls.
			SMW_Spawner.instance.SpawnWithID("PresentBomb", 1, new Vector3(worm.posX + 200, 0, 0), null, true);
			SMW_Santa_PresentBomb dropped = Live<SMW_Santa_PresentBomb>().Single();
			Assert.Equal(640, dropped.transform.position.y);
			Until(() => dropped.startTimer, 600);
			Assert.Equal(16, dropped.transform.position.y);
			// The fireballs stand 32 apart above the landing height of 16: 48, 80, 112 and 144.
			Assert.Equal(new float[] { 48, 80, 112, 144 }, dropped.fireballs.Select(f => f.transform.position.y));
			return dropped;
		};
		// The worm leaps rightwards through the column.
		SMW_Santa_PresentBomb bomb = land();
		int health = worm.health;
		// The worm starts 80 left of the bomb at height 80, heading right at 8 a frame, so it
		// crosses the column.
		Fly(worm, bomb.transform.position.x - 80, 80, 0, 8);
		Until(() => worm.health != health, 40);
		Assert.Equal(health - 10, worm.health);
		// The hit costs 10 health and turns the worm back, heading left between 150 and 210
		// degrees.
		Assert.InRange(worm.direction, 150, 210);
		Until(() => bomb == null, 2);

		bomb = land();
		// Left alone, a landed bomb goes off about 300 frames later.
		int landed = Time.frameCount;
		Until(() => bomb == null, 400);
		Assert.InRange(Time.frameCount - landed, 295, 305);

		// A pooled bomb, reused after it went off, falls, lands, raises a new column and counts down again.
		for (int use = 0; use < 2; use++)
		{
			// Spawned from the pool straight at drop height; the bomb's child transforms are its
			// fireballs.
			Transform t = PoolManager.Pools["Bullet"].Spawn(MainPrefabs.present.transform, new Vector3(worm.posX + 200, 640, 0), Quaternion.identity);
			bomb = t.GetComponent<SMW_Santa_PresentBomb>();
			Until(() => bomb.startTimer, 600);
			Assert.Equal(new float[] { 48, 80, 112, 144 }, t.Cast<Transform>().Select(f => f.position.y));
			Assert.InRange(Until(() => !t.gameObject.activeSelf, 400), 295, 305);
		}
	}

	[Fact]
	public void PauseShowsBestAndLevelResumesAndExitSavesTheLevelAndLoadsTheMenu()
	{
		// These values are what the pause screen shows: the saved best score and the level.
		LoadMain("ProgressionName", "Standard_Demo", "Level", 2, "Leaderboard_SMW_MAIN_Adv", 5000);
		SMW_Player worm = Hatch();
		SMW_MenuPause pause = Find<SMW_MenuPause>();
		Run("press Escape");
		Assert.True(FigGame.paused);
		Assert.True(pause.gameObject.activeSelf);
		Assert.Equal("5000", pause.highScore.text);
		Assert.Equal("2", pause.currentLevel.text);
		Assert.False(SMW_HUDManager.instance.gameplayHUD.activeSelf);
		Vector3 at = worm.transform.position;
		Run("wait 30");
		// While paused, 30 frames pass without the worm moving.
		Assert.Equal(at, worm.transform.position);

		Run("press Escape");
		Assert.False(FigGame.paused);
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(SMW_HUDManager.instance.gameplayHUD.activeSelf);
		Run("wait 5");
		Assert.NotEqual(at, worm.transform.position);

		// The level goes from 2 to 3 before quitting, so the saved 3 shows that exiting saves the
		// level in play.
		SMW_Spawner.instance.IncreaseProgressionLevel();
		// Pause, three downs to the quit button, accept; each key gets ten frames.
		Run("press Escape", "wait 10", "press MenuDown", "wait 10", "press MenuDown", "wait 10", "press MenuDown", "wait 10", "press Fire1", "wait 10");
		SMW_MenuConfirm confirm = Find<SMW_MenuConfirm>();
		Assert.True(confirm.gameObject.activeSelf);
		Assert.Equal("Are you sure you want to quit?", confirm.confirmText.text);
		Run("press Fire1");
		Assert.Equal("SMW_Menu", Engine.CurrentScene);
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void PowerUpCardShowsItsTextsAndPausesUntilDismissed()
	{
		LoadMain("Level", 2);
		SMW_Player worm = Hatch();
		SMW_MenuPowerUp card = SMW_HUDManager.instance.menuUpgrade;
		Assert.True(card.gameObject.activeSelf);
		Assert.Equal("EMP Blast", card.labelName.text);
		Assert.Equal("Eat purple crystals to charge your tail gems.", card.labelDescription.text);
		Assert.Equal("Press B to blast everything near you.", card.labelInstructions.text);
		Assert.True(FigGame.paused);
		Assert.False(SMW_HUDManager.instance.mobileControls.activeSelf);
		Vector3 at = worm.transform.position;
		// A press ten frames after the card appears is ignored: the card stays and the game stays
		// paused.
		Run("press Fire1", "wait 10");
		Assert.True(card.gameObject.activeSelf);
		Assert.Equal(at, worm.transform.position);
		// After sixty more frames a press dismisses it.
		Run("wait 60", "press Fire1", "wait 5");
		Assert.False(card.gameObject.activeSelf);
		Assert.False(FigGame.paused);
		Assert.True(SMW_HUDManager.instance.mobileControls.activeSelf);
		Assert.NotEqual(at, worm.transform.position);
	}

	[Fact]
	public void HudShowsScoreQueuedNotificationsRisingBonusTextHealthColoursCounterCutsceneAndButtonLabels()
	{
		LoadMain("ShowIntro", 0, "EmpLevel", 1);
		SMW_HUDManager hud = SMW_HUDManager.instance;
		// The A button's label follows the phase: "Crack Egg" in the egg, "Gas" once hatched.
		Assert.Equal("Crack Egg", hud.labelMobileButtonA.text);
		SMW_Player worm = Hatch();
		worm.invincible = true;
		Assert.Equal("Gas", hud.labelMobileButtonA.text);
		Assert.Equal(string.Empty, hud.labelMobileButtonB.text);
		// The B label stays empty until a tail gem is charged, and updates one frame later.
		worm.tailGems[0].isCharged = true;
		Run("wait 1");
		Assert.Equal("EMP", hud.labelMobileButtonB.text);

		Assert.Equal("X02", hud.labelHumanCount.text);
		// The counter shows humans still to eat in two digits: one eaten takes "X02" to "X01".
		worm.AddHumanPoints(1);
		Assert.Equal("X01", hud.labelHumanCount.text);

		worm.AddScorePoints(100, false);
		// Both amounts add up to 350, but only the bonus spawns floating text.
		worm.AddScorePoints(250, true);
		Run("wait 1");
		Assert.Equal("350", hud.labelCurrentScore.text);
		SMW_FloatingText bonus = Live<SMW_FloatingText>().Single();
		Assert.Equal("+250 BONUS!", bonus.label.text);
		// The "state" command prints the HUD labels and floating texts, so they are checked in
		// captured output.
		string state = Capture(() => Run("state"));
		Assert.True(state.Contains("hud Score: 350") && state.Contains("hud BButton: EMP") && state.Contains(": +250 BONUS!"), state);
		float y = bonus.transform.position.y;
		Run("wait 60");
		Assert.True(bonus.transform.position.y > y + 4, "floating text rises");

		hud.AddNotification("FIRST", true);
		hud.AddNotification("SECOND", true);
		// Notifications sent with true are queued; the one sent with false never shows.
		hud.AddNotification("DROPPED", false);
		Run("wait 1");
		Assert.Equal("FIRST", hud.labelNotification.text);
		// Each notification stays shown between 116 and 126 frames before the next one replaces
		// it.
		Run("wait 115");
		Assert.Equal("FIRST", hud.labelNotification.text);
		Run("wait 10");
		Assert.Equal("SECOND", hud.labelNotification.text);
		Run("wait 125");
		Assert.False(hud.labelNotification.gameObject.activeSelf);

		// This leaves healthMax / 2 - 1 (49 of 100): the bar turns yellow, without the pain
		// overlay.
		worm.SubHealth(worm.health - worm.healthMax / 2 + 1);
		Assert.Equal(new Color(1, 1, 0, 1), hud.spriteHealthBar.color);
		Assert.False(hud.painFaderObject.activeSelf);
		// This leaves healthMax / 4 (25 of 100): red, and the pain overlay shows.
		worm.SubHealth(worm.health - worm.healthMax / 4);
		Assert.Equal(new Color(1, 0, 0, 1), hud.spriteHealthBar.color);
		Assert.True(hud.painFaderObject.activeSelf);
		worm.AddHealth(worm.healthMax);
		Assert.Equal(new Color(0, 1, 0, 1), hud.spriteHealthBar.color);

		// Cutscene mode hides the gameplay HUD, the touch controls and the worm, and turning it
		// off shows all three again.
		hud.SetCutsceneMode(true);
		Assert.False(hud.gameplayHUD.activeSelf || hud.mobileControls.activeSelf || worm.gameObject.activeSelf);
		hud.SetCutsceneMode(false);
		Assert.True(hud.gameplayHUD.activeSelf && hud.mobileControls.activeSelf && worm.gameObject.activeSelf);
	}

	[Fact]
	public void StageOnesLastLevelBringsTheBomberWhoseNukeLeadsThroughTheEndPagesUnlocksMechaResetsTheLevelAndExits()
	{
		LoadMain("ProgressionName", "Standard_Adventure", "Stage", 1, "Level", 3);
		SMW_Player worm = Hatch();
		worm.AddScorePoints(1234, false);
		// Eating the humans needed to grow ends level 3, the last of stage one, which raises the
		// level to 4 and starts the bomber cutscene.
		worm.AddHumanPoints(worm.humansBeforeGrow);
		Run("wait 2");
		Assert.Equal(4, SMW_Spawner.instance.cLevel);
		Assert.True(SMW_HUDManager.instance.inCutscene);
		Assert.Same(Live<SMW_CSEndBomber>().Single().transform, SMW_PlayerCamera.instance.targetObj);

		SMW_CSEndNuke nuke = null;
		// The camera moves on to the nuke one frame after it appears.
		Until(() => (nuke = Live<SMW_CSEndNuke>().SingleOrDefault()) != null, 600);
		Run("wait 1");
		Assert.Same(nuke.transform, SMW_PlayerCamera.instance.targetObj);
		Assert.Equal("Fall", nuke.GetComponent<FigSprite>().cAnimName);
		Until(() => nuke.transform.position.y <= 0, 600);
		GameObject ending = SMW_CutsceneControl.instance.csClassicEndingGroup;
		Assert.False(ending.activeSelf);
		// The explosion follows within 10 frames of the nuke reaching the ground, and the ending
		// group within 130 frames after that.
		Until(() => Live<SMW_CSExplosion>().Length > 0, 10);
		Until(() => ending.activeSelf, 130);
		Assert.True(nuke == null);

		SMW_MenuEnd end = (SMW_MenuEnd)SMW_HUDManager.instance.endScreen;
		// The end screen shows between 179 and 181 frames after the ending group.
		Run("wait 179");
		Assert.False(end.gameObject.activeSelf);
		Run("wait 2");
		Assert.True(end.gameObject.activeSelf);
		Assert.Equal("Conglaturation!!!", end.endText1.text);
		// Reaching the end unlocks Mecha and writes the level back to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("DLC_com.torsavia.megaworm.mechawojira"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		// The texts change in timed steps: "FINAL SCORE" with the score, then "Fin."
		Run("wait 361");
		Assert.Equal("FINAL SCORE", end.endText2.text);
		Assert.Equal("1234", end.endText3.text);
		Run("wait 480");
		Assert.Equal("Fin.", end.endText2.text);
		// The debris spawner has sent its five pieces and the main chunk, no more.
		Assert.Equal(6, end.debrisSpawner.transform.childCount);
		Assert.False(end.bgButton.gameObject.activeSelf);
		// The background button is hidden until after the final wait; the press after it returns
		// to the menu scene.
		Run("wait 242", "press Fire1");
		Assert.Equal("SMW_Menu", Engine.CurrentScene);
	}

	[Fact]
	public void SpeechBubblesFromARunningHumanAndTheRedneckTriggers()
	{
		LoadMain("ShowIntro", 0);
		SMW_Player worm = Hatch();
		SMW_SpeechBubbleManager speech = SMW_SpeechBubbleManager.instance;
		GameObject hick1 = GameObject.Find("RedNeck1"), hick2 = GameObject.Find("RedNeck2");
		// The rednecks stand 300 and 340 to the worm's left and the human 150 to its right, so
		// each is near when the worm surfaces.
		hick1.transform.position = new Vector3(worm.posX - 300, 16, 0);
		hick2.transform.position = new Vector3(worm.posX - 340, 16, 0);
		SMW_ActorBase human = Live<SMW_ActorBase>().First(a => a.name.StartsWith("Human"));
		human.transform.position = new Vector3(worm.posX + 150, 16, 0);
		Launch(worm);
		Until(() => speech.currentText != string.Empty, 60);
		Assert.Equal("Run for your lives!", speech.bubbleLabel.text);
		Assert.True(speech.bubbleLabel.gameObject.activeSelf);
		Run("wait 1");
		// The bubble follows its speaker at bubbleOffset.
		Near(human.transform.position + speech.bubbleOffset, speech.bubbleLabel.transform.position);
		// When the speaker is destroyed, the bubble hides.
		human.DestroySelf_Action();
		Run("wait 2");
		Assert.False(speech.bubbleLabel.gameObject.activeSelf);

		// Each new trigger comes 240 frames after the bubble before it.
		Run("wait 240");
		GameObject.Find("Truck").GetComponent<SMW_ActorBase>().DestroySelf_Action();
		Run("wait 2");
		// Destroying the truck makes the nearest redneck speak; destroying that redneck makes the
		// other one speak.
		Assert.Equal("My truck!", speech.currentText);
		Near(hick1.transform.position + speech.bubbleOffset, speech.bubbleLabel.transform.position);
		Run("wait 240");
		hick1.GetComponent<SMW_ActorBase>().DestroySelf_Action();
		Run("wait 2");
		Assert.Equal("It ate Bubba!", speech.currentText);
		Near(hick2.transform.position + speech.bubbleOffset, speech.bubbleLabel.transform.position);
	}

	[Fact]
	public void PooledFxDebrisParticlesEmpRingAndFadingFloatingText()
	{
		LoadMain("ShowIntro", 0, "EmpLevel", 1);
		SMW_Player worm = Hatch();
		Vector3 at = worm.transform.position;
		Transform fx = SMW_FXManager.instance.Play("Explosion", at);
		Assert.True(PoolManager.Pools["ExplosionFX"].IsSpawned(fx));
		Assert.Contains(AudioController.GetPlayingAudioObjects(), a => a.audioID == "Vehicle - Explosion");
		Run("wait 30");
		Assert.False(fx.gameObject.activeSelf);
		// After 30 frames the effect is back in the pool, and the next play reuses the same
		// transform.
		Assert.Same(fx, SMW_FXManager.instance.Play("Explosion", at));
		// An effect asked for 2000 units away is not played, and null comes back.
		Assert.Null(SMW_FXManager.instance.Play("Explosion", at + new Vector3(2000, 0, 0)));

		FigQuadDebrisManager debris = FigQuadDebrisManager.instance;
		int count = debris.debrisCount;
		debris.AddQuadDebrisAtPosWithType(at, 20, "Blood");
		Assert.Equal(count + 20, debris.debrisCount);
		// After 120 frames the count is back to where it started or lower.
		Run("wait 120");
		Assert.True(debris.debrisCount <= count, "debris dies out");

		worm.tailGems[0].isCharged = true;
		// With a charged gem, Fire2 sets off the EMP ring.
		Run("press Fire2");
		SMW_PlayerEMPRing ring = Live<SMW_PlayerEMPRing>().Single();
		Run("wait 150");
		// The ring fades: red is near half after 150 frames, and the ring is destroyed within 310.
		Assert.InRange(ring.sprites[0].color.r, 0.4f, 0.6f);
		Run("wait 160");
		Assert.True(ring == null);

		SMW_HUDManager.instance.FloatingText("+5", at);
		SMW_FloatingText text = Live<SMW_FloatingText>().Single();
		Run("wait 61");
		// Floating text is at about half alpha after 61 frames and gone by 123.
		Assert.InRange(text.label.color.a, 0.45f, 0.55f);
		Run("wait 62");
		Assert.True(text == null);
	}

	[Fact]
	public void SkinManagerAppliesClassic()
	{
		// No saved values, so the skin is the default.
		LoadMain();
		SMW_SkinManager skin = SMW_SkinManager.instance;
		Assert.Equal("Classic", skin.activeSkinName);
		Assert.Equal("Classic", skin.groundSprites[0].cAnimName);
		Assert.Equal("Classic", skin.skySprite.cAnimName);
		Assert.True(skin.greenHillGroup.activeSelf);
		Assert.False(skin.snowStripGroup.activeSelf || skin.cutTreeGroup.activeSelf || skin.snowTreeGroup.activeSelf);
	}

	[Fact]
	public void AnalyticsEventsArePrintedOnlyWhileAnalyticsIsOn()
	{
		LoadMain("ShowIntro", 0);
		SMW_Player worm = Hatch();
		worm.AddScorePoints(300, false);
		string died = Capture(() =>
		{
			// Dying with 300 points in Adventure at level 1 sends score and level events, logged
			// before the retry menu appears.
			worm.SubHealth(worm.health);
			Until(() => SMW_HUDManager.instance.menuRetry.gameObject.activeSelf, 300);
		});
		Assert.Contains("GA event: Adventure Score 300", died);
		Assert.Contains("GA event: Adventure Level 1", died);
		SMW_PluginManager.instance.analytics = false;
		Assert.DoesNotContain("GA event", Capture(() => SMW_HUDManager.instance.endScreen.Show()));
	}

	// ---- Damage, weakpoints and the ending nuke ----

	// Damage: a super bomb deals twice its damage without changing it, so a pooled bomb hits as hard again; a tank or
	// homing rocket takes its damage once per hit.
	[Fact]
	public void Damage_PooledSuperBombHitsTwiceAsHardEachTimeAndEachRocketHitsOnce()
	{
		LoadMain("ShowIntro", 0);
		SMW_Player worm = Hatch();
		worm.invincible = true;
		Transform first = null;
		for (int hit = 0; hit < 2; hit++)
		{
			// The pool hands back the same transform both times, so the second hit shows a reused
			// bomb.
			Transform t = PoolManager.Pools["Bullet"].Spawn(MainPrefabs.present.transform, Mouth(worm), Quaternion.identity);
			first = first ?? t;
			Assert.Same(first, t);
			SMW_Santa_PresentBomb bomb = t.GetComponent<SMW_Santa_PresentBomb>();
			bomb.superBomb = true;
			int health = worm.health;
			Until(() => !t.gameObject.activeSelf, 3);
			// A super bomb costs 20, twice its damage, while damageAmount stays 10.
			Assert.Equal(health - 20, worm.health);
			Assert.Equal(10, bomb.damageAmount);
			Run("wait 2");
		}

		GameObject rocketObj = new GameObject("TankRocket");
		rocketObj.transform.position = Mouth(worm);
		// A hand-built rocket: a 16 by 16 collider, 7 damage and no sounds.
		MainPrefabs.Box(rocketObj, 16, 16, 400, true);
		SMW_Projectile_Tank_Rocket rocket = rocketObj.AddComponent<SMW_Projectile_Tank_Rocket>();
		rocket.damageAmount = 7;
		rocket.fireSound = rocket.loopSound = rocket.explodeSound = string.Empty;
		int before = worm.health;
		// The rocket is destroyed on its hit, within 3 frames, after taking 7 once.
		Until(() => rocket == null, 3);
		Assert.Equal(before - 7, worm.health);

		// Two contacts before a rocket is gone hurt once.
		foreach (GameObject launcher in new[] { MainPrefabs.rocketTank, MainPrefabs.launcher })
		{
			// Each launcher's projectile prefab comes from its actor variables.
			GameObject shot = UnityEngine.Object.Instantiate(launcher.GetComponent<SMW_ActorBase>().vars.GetVar("ProjectilePrefab").Prefab());
			before = worm.health;
			// The same collider touches the shot twice, yet only 10 health is lost.
			shot.SendMessage("OnTriggerEnter", worm.mouthRigidbody.GetComponent<Collider>());
			shot.SendMessage("OnTriggerEnter", worm.mouthRigidbody.GetComponent<Collider>());
			Assert.Equal(before - 10, worm.health);
		}
	}

	// Weakpoints: only an open one counts off the robot, and only for the worm's bite or spit.
	[Fact]
	public void Weakpoints_OnlyOpenOnesFallAndOnlyToTheWormsBiteOrSpit()
	{
		LoadMain("Level", 3);
		SMW_Player worm = Hatch();
		SMW_GiantRobot robot = Live<SMW_GiantRobot>().Single();
		Until(() => robot.Stage == 1, 400);
		// Passing true also returns weakpoints that are inactive.
		SMW_Weakpoints[] points = robot.GetComponentsInChildren<SMW_Weakpoints>(true);
		SMW_Weakpoints leg = points.Single(w => w.name == "Leg"), santa = points.Single(w => w.name == "SantaHead");
		// The Santa head is not open in stage 1, so the worm's bite does not count.
		santa.SendMessage("OnTriggerEnter", worm.mouthRigidbody.GetComponent<Collider>());
		// A bullet on the open leg does not count either; only the worm's attacks do.
		leg.SendMessage("OnTriggerEnter", MainPrefabs.bullet.GetComponent<Collider>());
		Assert.True(santa.gameObject.activeSelf && leg.gameObject.activeSelf && leg.isOpen);
		Assert.Equal(3, robot.weakpoints);
		// Acid spit takes the open leg off, and the count goes from 3 to 2.
		leg.SendMessage("OnTriggerEnter", worm.spitAcidPrefab.GetComponent<Collider>());
		Assert.False(leg.gameObject.activeSelf);
		Assert.Equal(2, robot.weakpoints);
	}

	// The ending nuke counts its delay in the game's pumped time (slow motion stretches it) and takes only the worm as
	// a hit: the worm's own spit passing through it neither hurts the worm nor stops the ending.
	[Fact]
	public void EndNuke_CountsItsDelayInPumpedTimeAndTakesOnlyTheWormAsAHit()
	{
		LoadMain("ShowIntro", 0);
		SMW_Player worm = Hatch();
		worm.invincible = true;
		// The nuke is spawned 400 units to the right of the worm's mouth.
		SMW_Spawner.instance.SpawnWithID("Nuke", 1, Mouth(worm) + new Vector3(400, 0, 0), null, true);
		Run("wait 2");
		SMW_CSEndNuke nuke = Live<SMW_CSEndNuke>().Single();
		int health = worm.health;
		// The worm's acid spit, put on the nuke, neither removes the nuke nor hurts the worm.
		PoolManager.Pools["Spit"].Spawn(worm.spitAcidPrefab.transform, nuke.transform.position, Quaternion.identity);
		Run("wait 2");
		Assert.True(nuke != null && nuke.gameObject.activeSelf);
		Assert.Equal(health, worm.health);

		// A very long timer keeps slow motion on; the wait holds until the multiplier is 0.3 or
		// less.
		worm.slowMoTimer = 100000;
		Until(() => FigGame.instance.slowMoMult <= 0.3f, 120);
		Until(() => nuke.transform.position.y <= 0, 3000);
		int frames = Until(() => SMW_CutsceneControl.instance.csClassicEndingGroup.activeSelf, 1000);
		// The range from 380 to 450 frames is several times the 130-frame bound that the
		// full-speed ending test allows.
		Assert.InRange(frames, 380, 450);
	}
}
