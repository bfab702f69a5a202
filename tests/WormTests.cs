/*
 * Sets up the worm game on fresh saved data and then drives it. Start clears PlayerPrefs, loads
 * the main scene with a list of saved name/value pairs and hatches the worm. Most tests then step
 * frames with Run commands or Engine.Step and check the game's singletons: spawner, HUD, camera,
 * audio and FigGame. The helpers read that state back: they find critters by type, move
 * components, read an actor's score var, check playing audio and list live objects. Seen and
 * RunUntil step the engine while watching a probe or a condition. Actors reads
 * SMW_Spawner.instance, so it only works after a scene is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WellFired;
using Xunit;

// The worm, from the intro and the egg to slow motion high in the sky, then progression, wrapping, health and its
// saved abilities: SMW_Main is built by the host's own scene code and driven by its typed commands; where a long
// flight would only lead up to it, the worm and the actors are put in place through their own fields and the game's
// code runs from there.
public class WormTests : GameTestKit
{
	// SMW_Main on fresh saved data without the intro (unless saved otherwise), the egg cracked: the worm and the
	// spawner run.
	static SMW_Player Start(params object[] savedInts)
	{
		// Clears every saved key so a Level, SpitFire or WormType saved by an earlier Start cannot
		// carry over into this game.
		PlayerPrefs.DeleteAll();
		// The array alternates names and values. For example, Start("Level", 2) loads with
		// {"ShowIntro", 0, "Level", 2}.
		LoadMain(new object[] { "ShowIntro", 0 }.Concat(savedInts).ToArray());
		return Hatch();
	}

	/// <summary>
	/// Enumerating a Transform yields only its direct children. Children without SMW_ActorBase are
	/// dropped before the type filter. The list keeps references, so an actor destroyed later
	/// compares == null through Unity's overloaded equality.
	/// </summary>
	static List<SMW_ActorBase> Actors(SMW_ActorBaseType type)
	{
		return SMW_Spawner.instance.critterGroup.Cast<Transform>().Select(t => t.GetComponent<SMW_ActorBase>())
			.Where(a => a != null && a.actorType == type).ToList();
	}

	/// <summary>
	/// Sets z to 0 and returns the same component, so a placed actor can be stored in the same
	/// statement.
	/// </summary>
	static T Place<T>(T thing, float x, float y) where T : Component
	{
		thing.transform.position = new Vector3(x, y, 0);
		return thing;
	}

	/// <summary>
	/// An actor's AddScorePoints var is the score value the tests expect it to add when it is eaten
	/// or blown up.
	/// </summary>
	static int Points(SMW_ActorBase actor)
	{
		return actor.vars.GetVar("AddScorePoints").intValue;
	}

	/// <summary>
	/// Only matches audio that is still playing, so it is checked soon after the step that triggers
	/// the sound.
	/// </summary>
	static bool Played(string audioID)
	{
		return AudioController.GetPlayingAudioObjects().Exists(a => a.audioID == audioID);
	}

	/// <summary>
	/// FindObjectsOfType skips inactive objects, so a despawned or hidden object does not count as
	/// live.
	/// </summary>
	static T[] Live<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	// Runs frames and returns each different value the probe gave, in order.
	static List<string> Seen(int frames, Func<string> probe)
	{
		List<string> seen = new List<string>();
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
			// The probe is called once for the check and again for the add, so it has to return
			// the same value both times. A text that goes "" → "A" → "" yields two entries,
			// because a value that reappears is not added again.
			if (!seen.Contains(probe()))
				seen.Add(probe());
		}
		return seen;
	}

	static bool RunUntil(Func<bool> done, int maxFrames)
	{
		// done is tested before each step, so the loop stops on the first frame that meets it. The
		// final call means false is returned only when maxFrames steps passed without success.
		// Asserts inside done run on every frame.
		for (int i = 0; i < maxFrames && !done(); i++)
			Engine.Step();
		return done();
	}

	// ---- From the intro to slow motion in the sky ----

	[Fact]
	public void IntroPlaysBubblesCameraAndSound_SkipGoesToShootingThenEgg_TimeAttackGoesStraightToTheEgg()
	{
		// No saved pairs, so the intro plays: the assertions below expect the text sequence to be
		// running.
		LoadMain();
		SMW_CutsceneControl cs = SMW_CutsceneControl.instance;
		USSequencer text = cs.csClassicIntroTextSequence;
		Run("wait 40");
		Assert.True(text.IsPlaying && cs.csClassicIntroTextGroup.activeSelf && cs.buttonSkip.activeSelf);
		Assert.False(cs.egg.activeSelf);
		Assert.True(SMW_HUDManager.instance.inCutscene);
		Assert.Equal("BGM - Retry", AudioController.currentMusic.audioID);
		SMW_CSSetCamera look = text.GetComponentInChildren<SMW_CSSetCamera>();
		Assert.Same(look.AffectedObject.transform, SMW_PlayerCamera.instance.targetObj);
		// The zoom must lie strictly between the cutscene's start and end zoom, 0.01 in from each,
		// so the camera is mid-tween.
		Assert.InRange(SMW_PlayerCamera.instance.zoom, Mathf.Min(look.zoom, look.zoomTo) + 0.01f, Mathf.Max(look.zoom, look.zoomTo) - 0.01f);
		Assert.Equal(text.GetComponentInChildren<SMW_CSSpeechBubble>().text, SMW_SpeechBubbleManager.instance.currentText);
		Assert.True(Played(text.GetComponentInChildren<SMW_CSSoundFX>().fxName));

		// The first press leaves the text part for the shooting part. The second press ends the
		// intro and shows the egg.
		Run("press Fire1");
		Assert.False(cs.csClassicIntroTextGroup.activeSelf);
		Assert.True(cs.csClassicIntroShootGroup.activeSelf && cs.csClassicIntroShootSequence.IsPlaying);
		Assert.False(cs.egg.activeSelf);
		Run("press Fire1");
		Assert.True(cs.egg.activeSelf);
		Assert.False(cs.csClassicIntroShootGroup.activeSelf || cs.buttonSkip.activeSelf);
		Assert.Same(cs.egg.transform, SMW_PlayerCamera.instance.targetObj);
		Assert.Equal(string.Empty, SMW_SpeechBubbleManager.instance.currentText);

		// Time attack loads straight to the egg with no intro group or skip button.
		LoadMain("GameMode", (int)SMW_GameMode.TimeAttack);
		cs = SMW_CutsceneControl.instance;
		Assert.True(cs.egg.activeSelf);
		Assert.False(cs.csClassicIntroTextGroup.activeSelf || cs.buttonSkip.activeSelf);
		Assert.Same(cs.egg.transform, SMW_PlayerCamera.instance.targetObj);
	}

	[Fact]
	public void FourPressesCrackTheEgg_ThenWormSpawnerAndMusicStart()
	{
		LoadMain("ShowIntro", 0);
		SMW_Egg egg = SMW_CutsceneControl.instance.egg.GetComponent<SMW_Egg>();
		int actors = Live<SMW_ActorBase>().Length;
		// Three presses leave the egg whole, with the worm and the spawner still inactive. The
		// fourth press cracks it.
		Run("press Fire1", "press Fire1", "press Fire1");
		Assert.True(egg.gameObject.activeSelf);
		Assert.False(egg.player.gameObject.activeSelf || egg.spawner.gameObject.activeSelf);
		Run("press Fire1");
		Assert.True(egg.player.gameObject.activeSelf && egg.spawner.gameObject.activeSelf);
		Assert.Same(egg.player.transform, SMW_PlayerCamera.instance.targetObj);
		Run("wait 40");
		// Unity equality: the egg object has been destroyed within these 40 frames.
		Assert.True(egg == null);
		// Compared with the count taken before hatching, so this shows the spawner has started
		// adding actors.
		Assert.True(Live<SMW_ActorBase>().Length > actors);
		Assert.Equal(SMW_Spawner.instance.progressions[0].bgm, AudioController.currentMusic.audioID);
	}

	[Fact]
	public void SteersLaunchesFliesLands_GasOnA_CameraAndSkyFollow_CompassModeTurnsToTheHeldWay_BothModesSteerInTheAir()
	{
		SMW_Player worm = Start();
		SMW_Sky sky = Live<SMW_Sky>()[0];
		Transform cam = SMW_PlayerCamera.instance.transform;
		// direction is in degrees. Holding MenuLeft with Fire1 for 36 frames turns the worm more
		// than 90.
		float heading = worm.direction;
		Run("hold Fire1", "hold MenuLeft", "wait 36", "release MenuLeft");
		Assert.True(worm.direction > heading + 90);
		Assert.False(worm.airborne);
		float gasSpeed = worm.speed;
		bool launched = false;
		float top = worm.posY;
		// On every frame the camera must stay within 20 in x and 40 in y of the worm, and the
		// sky's x must match the camera's. The condition becomes true only once the worm has been
		// airborne and has then come back down, within 300 frames.
		Assert.True(RunUntil(() =>
		{
			launched |= worm.airborne;
			top = Mathf.Max(top, worm.posY);
			Assert.InRange(cam.position.x - worm.posX, -20, 20);
			Assert.InRange(cam.position.y - worm.posY, -40, 40);
			Assert.Equal(cam.position.x, sky.transform.position.x);
			return launched && !worm.airborne;
		}, 300));
		// top is the highest posY seen, so the launch must carry the worm above 100.
		Assert.True(top > 100);
		Run("release Fire1", "wait 30");
		Assert.True(worm.speed < gasSpeed);

		// In Compass mode a held way sets the heading itself: Right gives 0 and Vertical 1 gives
		// 90, each to one decimal place.
		worm = Start("ControlMode", (int)SMW_ControlMode.Compass);
		Run("hold MenuRight", "wait 30");
		Assert.Equal(0, worm.direction, 1);
		Run("release MenuRight", "axis Vertical 1", "wait 30");
		Assert.Equal(90, worm.direction, 1);
		Run("axis Vertical 0");

		// Heading straight up in the air, Left turns the worm one way and Right the other, in either control mode.
		foreach (SMW_ControlMode mode in new[] { SMW_ControlMode.DPAD, SMW_ControlMode.Compass })
		{
			worm = Start("ControlMode", (int)mode);
			foreach (string way in new[] { "MenuLeft", "MenuRight" })
			{
				// Straight up at 400, reset before each way, so every turn starts from 90.
				Fly(worm, worm.posX, 400, 90, 6);
				Run("hold " + way, "wait 10", "release " + way);
				// Left must give a positive DeltaAngle and Right a negative one. Flipping the sign
				// for Right lets one 5–90 range check both: for example, 110 after Left gives +20,
				// and 70 after Right gives -20 * -1 = 20.
				Assert.InRange(Mathf.DeltaAngle(90, worm.direction) * (way == "MenuLeft" ? 1 : -1), 5, 90);
			}
		}

		// Bumped from above while flying up, the worm bounces down.
		Fly(worm, worm.posX, 400, 90, 15);
		worm.VertReverseBump();
		Run("wait 1");
		Assert.True(worm.ySpeed < 0);
	}

	[Fact]
	public void EatingInTheAirBuildsUpCombosThenScoresOnLanding_HumansGrowTheWormAndRaiseTheLevel_FromBelowTheTruckIsTossed()
	{
		SMW_Player worm = Start();
		List<SMW_ActorBase> humans = Actors(SMW_ActorBaseType.Human);
		SMW_ActorBase cow = Actors(SMW_ActorBaseType.Animal)[0];
		// The clone is parented under the critter group like the other critters, so the row holds
		// two humans and two animals.
		GameObject cow2 = UnityEngine.Object.Instantiate(cow.gameObject);
		cow2.transform.parent = SMW_Spawner.instance.critterGroup;
		SMW_ActorBase[] row = { humans[0], cow, cow2.GetComponent<SMW_ActorBase>(), humans[1] };
		int buildUp = row.Sum(Points), length = worm.length, level = SMW_Spawner.instance.cLevel;
		// The row holds exactly humansBeforeGrow humans, so eating it makes the worm grow once and
		// raises the level once.
		Assert.Equal(worm.humansBeforeGrow, row.Count(a => a.actorType == SMW_ActorBaseType.Human));
		Fly(worm, worm.posX, 200, 20, 10);
		for (int i = 0; i < row.Length; i++)
			Place(row[i], worm.posX + 60 + 30 * i, 215 + 4 * i);
		SMW_HUDManager hud = SMW_HUDManager.instance;
		// Keeps each distinct notification|score-add pair across 60 frames, so short-lived combo
		// texts are not missed.
		List<string> seen = Seen(60, () => hud.labelNotification.text + "|" + hud.labelCurrentScoreAdd.text);
		Assert.All(row, a => Assert.True(a == null));
		Assert.Equal(0, worm.cScore);
		Assert.Equal(buildUp, worm.scoreBuildup);
		Assert.Contains(seen, s => s.StartsWith("COMBO X3!!!"));
		// Four eaten in the air show the build-up with an X4 multiplier. At landing cScore becomes
		// buildUp * 4; for example, points of 10, 5, 5 and 10 give 30 and then 120.
		Assert.Contains(seen, s => s.EndsWith("|+" + buildUp + "X4"));
		Assert.Equal(length + 1, worm.length);
		Assert.Equal(level + 1, SMW_Spawner.instance.cLevel);
		// Growing opens the upgrade menu and pauses the game. The later Fire1 closes it.
		Assert.True(hud.menuUpgrade.gameObject.activeSelf && FigGame.paused);

		Run("wait 60", "press Fire1");
		Assert.False(FigGame.paused);
		Assert.True(RunUntil(() => !worm.airborne, 200));
		Assert.Equal(buildUp * 4, worm.cScore);
		Assert.Equal(0, worm.scoreBuildup);

		// The mouth coming up from below throws the truck; it lands and blows up for its bonus.
		SMW_ActorBase truck = Place(GameObject.Find("Truck").GetComponent<SMW_ActorBase>(), worm.posX, 12);
		int bonus = Points(truck), score = worm.cScore, hp = truck.HP;
		Fly(worm, worm.posX, -40, 90, 10);
		Assert.True(RunUntil(() => truck.airborn, 20));
		// Being tossed costs no HP; the truck is destroyed when it lands.
		Assert.Equal(hp, truck.HP);
		Assert.True(RunUntil(() => truck == null, 200));
		// The bonus may land in the build-up or in the score, so the two are summed.
		Assert.Equal(score + bonus, worm.cScore + worm.scoreBuildup);
		Assert.Contains(Live<SMW_FloatingText>(), t => t.label.text == "+" + bonus + " BONUS!");
	}

	[Fact]
	public void HealthDrainsAndShotsHurt_AtZeroTheWormDiesRetryShowsTheScore_RetryReloads()
	{
		SMW_Player worm = Start();
		int health = worm.health;
		// 100 frames of draining with no damage taken.
		Run("wait 100");
		Assert.True(worm.health < health);
		health = worm.health;
		GameObject bullet = Actors(SMW_ActorBaseType.Vehicle)[0].vars.GetVar("ProjectilePrefab").prefabValue;
		Vector3 mouth = worm.mouthRigidbody.transform.position;
		// Spawned 40 left of and 40 below the mouth, rotated 45 degrees: the same angle as the
		// line from there up to the mouth.
		PoolManager.Pools["Bullet"].Spawn(bullet.transform, new Vector3(mouth.x - 40, mouth.y - 40, 0), Quaternion.Euler(0, 0, 45));
		Run("wait 5");
		// The loss equals one bullet's damageAmount, so exactly one hit landed.
		Assert.Equal(health - bullet.GetComponent<SMW_Projectile_Bullet>().damageAmount, worm.health);

		// A known score lets the retry label and the adventure leaderboard be checked against
		// "1234".
		worm.cScore = 1234;
		// Subtracting the whole health brings it to zero.
		worm.SubHealth(worm.health);
		Run("wait 60");
		SMW_MenuRetry retry = SMW_HUDManager.instance.menuRetry;
		Assert.True(retry.gameObject.activeSelf && FigGame.paused);
		Assert.False(worm.headSprite.gameObject.activeSelf);
		Assert.Equal("You Died!", retry.messageText.text);
		Assert.Equal("1234", retry.score.text);
		Assert.Equal(1234, FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Adv"));
		Run("press Fire1", "wait 2");
		// Fire1 on the retry menu reloads SMW_Main: the old worm is destroyed and the egg shows
		// again.
		Assert.True(worm == null);
		Assert.Equal("SMW_Main", Engine.CurrentScene);
		Assert.True(SMW_CutsceneControl.instance.egg.activeSelf);
	}

	[Fact]
	public void SpitInTheAir_AcidByDefaultKillsAHuman_SavedFireHurtsATruck()
	{
		SMW_Player worm = Start();
		SMW_ActorBase human = Actors(SMW_ActorBaseType.Human)[0];
		int points = Points(human);
		Fly(worm, worm.posX, 150, 0, 8);
		// At the worm's own height and 150 ahead along heading 0, in the spit's path.
		Place(human, worm.posX + 150, 150);
		Run("wait 1", "press Fire1");
		// Assert.Single returns the only spit. With nothing saved, it carries the acid tag.
		Assert.Equal("WojiraSpit1", Assert.Single(Live<SMW_Projectile_Spit>()).tag);
		Assert.True(Played("Worm - Acid Spit"));
		Run("wait 20");
		Assert.True(human == null);
		// A human killed by spit adds its points to the build-up but does not count toward growth.
		Assert.Equal(points, worm.scoreBuildup);
		Assert.Equal(0, worm.humansCurrent);

		// Saved SpitFire swaps the spit's tag and sound.
		worm = Start("SpitFire", 1);
		SMW_ActorBase truck = Actors(SMW_ActorBaseType.Vehicle)[0];
		int hp = truck.HP;
		Fly(worm, worm.posX, 150, 0, 8);
		Place(truck, worm.posX + 150, 150);
		Run("wait 1", "press Fire1");
		Assert.Equal("WojiraSpit2", Assert.Single(Live<SMW_Projectile_Spit>()).tag);
		Assert.True(Played("Worm - Fire Spit"));
		Run("wait 20");
		Assert.Equal(hp - 1, truck.HP);
		// The spit is gone after hitting the truck.
		Assert.Empty(Live<SMW_Projectile_Spit>());
	}

	[Fact]
	public void MeteorHeadingDown_LandingTossesCrittersNearIt_TheTruckBlowsUpForABonus()
	{
		SMW_Player worm = Start();
		SMW_ActorBase truck = Actors(SMW_ActorBaseType.Vehicle)[0];
		int bonus = Points(truck);
		// On the ground, 300 beyond the truck, outside the landing's reach.
		SMW_ActorBase far = Place(Actors(SMW_ActorBaseType.Human)[0], truck.transform.position.x + 300, 16);
		// Above the truck and heading 270, straight down, so the A label offers Meteor after one
		// frame.
		Fly(worm, truck.transform.position.x + 20, 400, 270, 10);
		Run("wait 1");
		Assert.Equal("Meteor", SMW_HUDManager.instance.labelMobileButtonA.text);
		Run("press Fire1");
		Assert.True(worm.pileDriverMode);
		Assert.True(RunUntil(() => !worm.airborne, 30));
		Run("wait 2");
		Assert.False(worm.pileDriverMode);
		// The landing tosses the nearby truck but not the far human.
		Assert.True(truck.airborn);
		Assert.False(far.airborn || far.tossFromPileDriver);
		int score = worm.cScore;
		Assert.True(RunUntil(() => truck == null, 150));
		// Here the bonus shows up in cScore itself.
		Assert.Equal(score + bonus, worm.cScore);
		Assert.Contains(Live<SMW_FloatingText>(), t => t.label.text == "+" + bonus + " BONUS!");
	}

	[Fact]
	public void CrystalChargesTheGem_BFiresTheEMP_TossesCrittersNearDestroysBulletsSlowsTime()
	{
		// EmpLevel 1 gives the tail a single gem.
		SMW_Player worm = Start("EmpLevel", 1);
		SMW_TailGem gem = Assert.Single(worm.tailGems);
		Assert.False(gem.isCharged);
		// A crystal placed on the worm is picked up within two frames and charges the gem.
		SMW_EMPCrystal crystal = Place(Live<SMW_EMPCrystal>()[0], worm.posX, worm.posY);
		Run("wait 2");
		Assert.True(crystal == null);
		Assert.True(gem.isCharged);
		Assert.Equal("EMP", SMW_HUDManager.instance.labelMobileButtonB.text);

		List<SMW_ActorBase> humans = Actors(SMW_ActorBaseType.Human);
		// One human 60 to the right and one 300 to the left, to test the EMP's reach.
		SMW_ActorBase near = Place(humans[0], worm.posX + 60, 16), far = Place(humans[1], worm.posX - 300, 16);
		GameObject shot = Actors(SMW_ActorBaseType.Vehicle)[0].vars.GetVar("ProjectilePrefab").prefabValue;
		Transform bullet = PoolManager.Pools["Bullet"].Spawn(shot.transform, new Vector3(worm.posX + 60, worm.posY, 0), Quaternion.identity);
		Run("wait 1", "press Fire2");
		Assert.True(near.airborn);
		Assert.False(far.airborn);
		// Inactive rather than destroyed, as pooled objects are.
		Assert.False(bullet.gameObject.activeSelf);
		Assert.False(gem.isCharged);
		Assert.Single(Live<SMW_PlayerEMPRing>());
		Run("wait 30");
		// Thirty frames later time is slowed and the music is paused.
		Assert.True(FigGame.instance.slowMoMult < 1);
		Assert.True(AudioController.IsMusicPaused());
	}

	[Fact]
	public void MechaBeamOnAInTheAirKillsWhatItTouches_OffOnRelease()
	{
		// The DLC flag and WormType are saved together to get the mecha worm.
		SMW_Player worm = Start("DLC_com.torsavia.megaworm.mechawojira", 1, "WormType", (int)WormType.Mecha);
		SMW_ActorBase human = Actors(SMW_ActorBaseType.Human)[0];
		int points = Points(human);
		Fly(worm, worm.posX, 150, 0, 8);
		Place(human, worm.posX + 150, 150);
		Run("wait 1", "hold Fire1", "wait 2");
		Assert.True(worm.mechaBeam.gameObject.activeSelf);
		// On the mecha worm, A turns on the beam instead of spitting.
		Assert.Empty(Live<SMW_Projectile_Spit>());
		Run("wait 10");
		Assert.True(human == null);
		Assert.Equal(points, worm.scoreBuildup);
		Run("release Fire1", "wait 1");
		Assert.False(worm.mechaBeam.gameObject.activeSelf);
	}

	[Fact]
	public void HighInTheSkyTimeSlowsMusicPausesSfxPitchFollows_BackDownAllResumes()
	{
		SMW_Player worm = Start();
		AudioObject sfx = AudioController.GetPlayingAudioObjects().First(a => a.category == "SFX");
		GameObject stars = Live<SMW_Sky>()[0].starsGroup;
		// Heading up at 3 from 100 below SPACELEVEL, so within 20 frames the worm is above it.
		Fly(worm, worm.posX, SMW_Player.SPACELEVEL - 100, 90, 3);
		Run("wait 20");
		Assert.True(worm.inSpace);
		// Slow motion is 0.3 to two decimals, and SFX pitch follows it.
		Assert.Equal(0.3f, FigGame.instance.slowMoMult, 2);
		Assert.Equal(FigGame.instance.slowMoMult, sfx.pitch, 2);
		Assert.True(AudioController.IsMusicPaused());
		Assert.True(stars.activeSelf);
		// Heading down back to 200 restores time, pitch, music and the hidden stars.
		Fly(worm, worm.posX, 200, 270, 5);
		Run("wait 20");
		Assert.False(worm.inSpace);
		Assert.Equal(1, FigGame.instance.slowMoMult);
		Assert.Equal(1, sfx.pitch);
		Assert.False(AudioController.IsMusicPaused());
		Assert.False(stars.activeSelf);
	}

	// ---- The rules underneath ----

	[Fact]
	public void Progression_GrowthFromTheLevelData_LevelUpAppliesItsSpawnsAndProps_SavedLevelStartsThere_NotInTimeAttack()
	{
		SMW_Player worm = Start();
		SMW_Spawner spawner = SMW_Spawner.instance;
		List<SMW_SpawnerProgressionLevel> levels = spawner.progressions[0].levels;
		// cLevel starts at 1 while levels is 0-based, so cLevel n uses levels[n - 1].
		Assert.Equal(levels[0].growthRequired, worm.humansBeforeGrow);
		int length = worm.length, healthMax = worm.healthMax, tanks = Actors(SMW_ActorBaseType.Vehicle).Count;
		// One human short of growth: the level stays at 1.
		worm.AddHumanPoints(worm.humansBeforeGrow - 1);
		Run("wait 1");
		Assert.Equal(1, spawner.cLevel);
		worm.AddHumanPoints(1);
		Run("wait 1");
		Assert.Equal(length + 1, worm.length);
		Assert.True(worm.healthMax > healthMax);
		Assert.Equal(worm.healthMax, worm.health);
		Assert.Equal(0, worm.humansCurrent);
		Assert.Equal(2, spawner.cLevel);
		Assert.Equal(levels[1].growthRequired, worm.humansBeforeGrow);
		// Level 2's spawns add one vehicle.
		Assert.Equal(tanks + 1, Actors(SMW_ActorBaseType.Vehicle).Count);
		int empLevel = levels[1].props.Find(p => p.name == "EmpLevel").intValue;
		Assert.Equal(empLevel, SMW_DataManager.instance.GetEMPLevel());
		// The upgrade menu's name is the PowerUp string up to its "|".
		Assert.StartsWith(SMW_HUDManager.instance.menuUpgrade.labelName.text + "|", levels[1].props.Find(p => p.name == "PowerUp").stringValue);

		// A saved Level 2 starts there and applies that level's EmpLevel prop again.
		worm = Start("Level", 2);
		Assert.Equal(2, SMW_Spawner.instance.cLevel);
		Assert.Equal(levels[1].growthRequired, worm.humansBeforeGrow);
		Assert.Equal(empLevel, SMW_DataManager.instance.GetEMPLevel());

		Start("GameMode", (int)SMW_GameMode.TimeAttack);
		Assert.Equal(1, SMW_Spawner.instance.cLevel);
	}

	// At a wrap the history and the tail move by exactly 2560, not 2560 plus the overshoot, so the tail keeps to the
	// head's path.
	[Fact]
	public void Wrap_PastEitherEdgeTheTailMovesWithTheHeadByExactly2560()
	{
		SMW_Player worm = Start();
		Transform tail = worm.tailSegments[worm.length - 1].transform;
		// The tail end's offset from the head. A wrap must leave it unchanged.
		Func<Vector2> gap = () => new Vector2(tail.position.x - worm.posX, tail.position.y - worm.posY);
		foreach (float direction in new float[] { -45, 225 })
		{
			// Straight down a tunnel at 45 degrees, to wrap almost a frame's move past the edge.
			worm.posX = direction < 0 ? 2301 : 259;
			worm.posY = -150;
			worm.direction = direction;
			Run("wait 40");
			Vector2 before = gap();
			float x = worm.posX;
			// An x jump of over 1000 in one step marks the wrap.
			Assert.True(RunUntil(() => Mathf.Abs(worm.posX - x) > 1000, 100));
			Assert.InRange(worm.posX, 0, 2560);
			// For example, a head at 2561.5 becomes 1.5. The tail must also move by -2560, so the
			// gap changes by less than 0.01.
			Assert.InRange((gap() - before).magnitude, 0, 0.01f);
		}
	}

	[Fact]
	public void Health_HealingStopsAtMax_MechaDoesNotDrain_RetryExitSavesTheLevelReached_TimeAttackIsGameOver()
	{
		SMW_Player worm = Start("DLC_com.torsavia.megaworm.mechawojira", 1, "WormType", (int)WormType.Mecha);
		// Healing at full health leaves health at healthMax.
		worm.AddHealth(50);
		Assert.Equal(worm.healthMax, worm.health);
		Run("wait 200");
		Assert.Equal(worm.healthMax, worm.health);

		worm = Start();
		worm.AddHumanPoints(worm.humansBeforeGrow);
		// The growth opens the upgrade menu, and Fire1 after 70 frames closes it at level 2.
		Run("wait 70", "press Fire1");
		Assert.Equal(2, SMW_Spawner.instance.cLevel);
		worm.SubHealth(worm.health);
		// MenuDown moves to the retry menu's exit, which returns to SMW_Menu and saves Level 2.
		Run("wait 60", "press MenuDown", "wait 10", "press Fire1", "wait 2");
		Assert.Equal("SMW_Menu", Engine.CurrentScene);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));

		worm = Start("GameMode", (int)SMW_GameMode.TimeAttack);
		worm.cScore = 77;
		worm.SubHealth(worm.health);
		Run("wait 60");
		// Time attack ends with "Game Over!" and scores to its own leaderboard.
		Assert.Equal("Game Over!", SMW_HUDManager.instance.menuRetry.messageText.text);
		Assert.Equal(77, FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Time"));
	}

	// The getters of these saved abilities give what is saved, so each can be used.
	[Fact]
	public void SavedAbilities_EachChangesWhatTheWormDoesInTheAir()
	{
		// A fresh worm per ability, airborne at 300 heading 45, with a frame for the HUD.
		Func<object[], SMW_Player> air = saved =>
		{
			SMW_Player w = Start(saved);
			Fly(w, w.posX, 300, 45, 8);
			Run("wait 1");
			return w;
		};
		air(new object[] { "SpitFireballX3", 1 });
		Run("press Fire1");
		Assert.Equal(3, Live<SMW_Projectile_Spit>().Length);
		Assert.True(Played("Worm - Fireball Spit"));
		air(new object[] { "SpitFireball", 1 });
		Run("press Fire1");
		Assert.Single(Live<SMW_Projectile_Spit>());
		Assert.True(Played("Worm - Fireball Spit"));
		air(new object[] { "SpitIce", 1 });
		Run("press Fire1");
		Assert.True(Played("Worm - Ice Spit"));

		SMW_Player worm = air(new object[] { "IceSpikeLevel", 1 });
		Assert.Single(worm.tailGems);
		// Charges the gem directly instead of through a crystal.
		worm.IncreaseEMPCharges();
		Run("wait 1", "press Fire2");
		Assert.Equal(12, Live<SMW_Projectile_IceSpike>().Length);
		worm = air(new object[] { "EmpLevel", 1, "FreezeBeamEarned", 1 });
		worm.IncreaseEMPCharges();
		// Two charges on one gem overcharge it, and then holding B keeps the freeze beam on.
		worm.IncreaseEMPCharges();
		Assert.True(worm.tailGems[0].isOverCharged);
		Run("wait 1", "hold Fire2", "wait 2");
		Assert.True(worm.freezeBeam.gameObject.activeSelf);
		Run("release Fire2");
		worm = air(new object[] { "EmpLevel", 1, "EmpJump", 1 });
		worm.IncreaseEMPCharges();
		Run("wait 1", "press Fire2");
		// EmpJump sets the worm's speed to between 11 and 13.
		Assert.InRange(worm.speed, 11, 13);
	}

	// The missile's life grows, so it leaves a trail every third pump, not every pump.
	[Fact]
	public void MechaB_MissilesTrailEveryThirdPump_OverchargedGemsSpaceJump()
	{
		SMW_Player worm = Start("DLC_com.torsavia.megaworm.mechawojira", 1, "WormType", (int)WormType.Mecha);
		// The mecha worm has three gems, and one charge fires 36 missiles.
		Assert.Equal(3, worm.tailGems.Count);
		worm.IncreaseEMPCharges();
		Run("wait 1", "press Fire2");
		Assert.Equal(36, Live<SMW_Projectile_MechaMissile>().Length);
		// Counts live debris whose names start with RocketTrail.
		Func<int> trails = () => FigQuadDebrisManager.instance.debrisList.Count(d => d.isAlive && d.name.StartsWith("RocketTrail"));
		int first = trails();
		Assert.InRange(first, 1, 36);
		Run("wait 4");
		Assert.Equal(first, trails());
		Run("wait 2");
		Assert.True(trails() > first);

		// Count + 1 calls: four with three gems, enough to overcharge every gem.
		for (int i = 0; i <= worm.tailGems.Count; i++)
			worm.IncreaseEMPCharges();
		Assert.All(worm.tailGems, g => Assert.True(g.isOverCharged));
		Fly(worm, worm.posX, 150, 90, 5);
		Run("wait 1", "press Fire2");
		// Firing all overcharged gems launches the worm above speed 20 and empties every gem.
		Assert.True(worm.speed > 20);
		Assert.All(worm.tailGems, g => Assert.False(g.isOverCharged || g.isCharged));
	}

	// The remaining count is taken from the drops made, not from the drops alive.
	[Fact]
	public void TimedSpawnDrop_RemainingIsTotalMaxLessDropsMade_NoneAfterTheTotal()
	{
		Start();
		SMW_ActorBase dropper = Actors(SMW_ActorBaseType.Human)[0];
		// Builds a FigVar whose int and float both hold the value, with stringValue "Cow" only for
		// SpawnID.
		Func<string, float, FigVar> v = (name, value) =>
		{
			FigVar var = new FigVar();
			var.name = name;
			var.intValue = (int)value;
			var.floatValue = value;
			var.stringValue = name == "SpawnID" ? "Cow" : string.Empty;
			return var;
		};
		dropper.vars.vars.AddRange(new FigVar[] { v("SpawnID", 0), v("SpawnTime", 10), v("SpawnMaxCount", 5), v("SpawnCurrentCount", 0),
			v("SpawnTimer", 0), v("SpawnTotalMax", 4), v("SpawnTotalCount", 2), v("SpawnIDSecondary", 0), v("SpawnCount", -1), v("SpawnAtDefaultY", 0) });
		dropper.currentActionNode = null;
		dropper.currentSocket = null;
		int cows = Actors(SMW_ActorBaseType.Animal).Count;
		// One cow is dropped, and the remaining count reads 4 − 2 = 2.
		dropper.TimedSpawnDrop_Action();
		Assert.Equal(cows + 1, Actors(SMW_ActorBaseType.Animal).Count);
		Assert.Equal(2, dropper.remainingSpawnCount);
		// Spawn_Action adds two more cows.
		dropper.Spawn_Action();
		Assert.Equal(cows + 3, Actors(SMW_ActorBaseType.Animal).Count);

		// Drops made now equal the total, and the timer is reset, so the next call drops nothing.
		dropper.vars.GetVar("SpawnTotalCount").intValue = 4;
		dropper.vars.GetVar("SpawnTimer").floatValue = 0;
		dropper.TimedSpawnDrop_Action();
		Assert.Equal(cows + 3, Actors(SMW_ActorBaseType.Animal).Count);
	}

	[Fact]
	public void SpriteAnimationFinished_ARepeatableDurationCountsDownAgainAfterFinishing()
	{
		Start();
		SMW_ActorBase actor = Actors(SMW_ActorBaseType.Human)[0];
		actor.vars.vars.AddRange(new[] { new FigVar { name = "SpriteName", stringValue = "Idle" }, new FigVar { name = "Duration", floatValue = 1 },
			new FigVar { name = "IsFinished" }, new FigVar { name = "IsRepeatable", boolValue = true } });
		actor.currentActionNode = null;
		actor.currentSocket = null;
		int calls = 0;
		// Calls the query until it reports finished, capped at 10 calls.
		while (!actor.SpriteAnimationFinished_Query() && calls < 10)
			calls++;
		Assert.True(calls > 0 && calls < 10);
		// Being repeatable, the duration counts down again, so the very next call reports not
		// finished.
		Assert.False(actor.SpriteAnimationFinished_Query());
	}
}
