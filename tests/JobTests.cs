/*
 * Tests that drive the game through text commands passed to Example.Command after Example.Start
 * loads a scene, then check the resulting scene objects, PlayerPrefs values, static counters and
 * printed console lines. Play and Shoot build on Run and Find so each test can reach a live level
 * and aim at a chosen target in a few lines. Objects are located either by type through
 * FindObjectOfType or by tag and name among Host.Roots. Because the owned guns, cash and sound
 * settings live in PlayerPrefs, the constructor wipes them so that every test begins with no
 * purchases and zero cash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts from a fresh scene load and cleared PlayerPrefs; the tests of one class run one at a time.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and drops guns,
    /// cash and settings saved by earlier ones.
    /// </summary>
    public JobTests() { PlayerPrefs.DeleteAll(); }

    /// <summary>
    /// Commands run in the order given, so a "wait" placed after "play" lets the scene load before
    /// the next command runs.
    /// </summary>
    static void Run(params string[] commands) { foreach (string c in commands) Example.Command(c); }
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Only objects returned by Host.Roots are searched, and the tag must match exactly.
    /// </summary>
    static GameObject[] Tagged(string tag) => Host.Roots().Where(g => g.tag == tag).ToArray();
    static int Count(string name) => Host.Roots().Count(g => g.name == name);
    /// <summary>
    /// A parameter the animator does not have reads as false rather than throwing.
    /// </summary>
    static bool Anim(GameObject g, string state) => g.GetComponent<Animator>().parameters.GetValueOrDefault(state);
    /// <summary>
    /// The fill is 1 at full health and goes down as the enemy is hit.
    /// </summary>
    static float Fill(GameObject enemy) => enemy.GetComponent<CharacterMovement>().EnemyHealthSlider.fillAmount;
    /// <summary>
    /// Pop-ups are looked up as direct children of the GamePopUp object, by prefab name plus the
    /// "(Clone)" suffix that Instantiate adds.
    /// </summary>
    static bool PopUp(string name) => Find<GamePopUp>().transform.FindChild(name + "(Clone)") != null;

    static StringWriter Capture()
    {
        // Console output stays redirected after this call, so only lines printed from this point
        // on are seen by the test.
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    /// <summary>
    /// The Gun_1 key must be written before Example.Start, because the menu reads ownership when it
    /// starts; the "arrow" command then selects that owned gun. The 0.3 s wait covers scene
    /// loading, which the play test shows finishing between 0.1 and 0.2 s after "play".
    /// </summary>
    static void Play(string level = "1 1", int gun = 0)
    {
        if (gun == 1) PlayerPrefs.SetInt("Gun_1", 1);
        Example.Start("MainMenu");
        Run("level " + level);
        if (gun == 1) Run("arrow");
        Run("play", "wait 0.3");
    }

    static void Shoot(GameObject target, int shots)
    {
        // The drag is relative, so moving by the target's x minus the crosshair's x puts the
        // crosshair level with the target; for example, a crosshair at 30 and a target at 10 give
        // "drag -20 0".
        Run("drag " + (target.transform.position.x - Find<DragCamera>().transform.position.x) + " 0");
        for (int i = 0; i < shots; i++) Run("fire");
    }

    /// <summary>
    /// Atan2 takes the x offset first, so 0° points along +z and 90° along +x; from (0,0,0) to
    /// (1,0,1) it gives 45°.
    /// </summary>
    static double Yaw(Vector3 from, Vector3 to) => Math.Atan2(to.x - from.x, to.z - from.z) * 180 / Math.PI;

    [Fact]
    public void GunSelectionShowsTheGunsAndTheArrowSwitchesThem()
    {
        Example.Start("MainMenu");
        GunSelection guns = Find<GunSelection>();
        // Cash reads "0" because PlayerPrefs were cleared.
        Assert.Equal(("GUN SELECTION", "0"), (guns.title.text, guns.totalCash.text));
        Assert.True(guns.playbtn.activeSelf && guns.gunsList[0].activeSelf);
        Assert.False(guns.buybtn.activeSelf);
        Run("arrow");
        // Gun 1 is not owned, so the buy button and price replace the play button.
        Assert.True(guns.gunsList[1].activeSelf && guns.statsList[1].activeSelf && guns.buybtn.activeSelf && guns.price.activeSelf);
        Assert.False(guns.gunsList[0].activeSelf || guns.playbtn.activeSelf);
        Assert.Equal(1, Singleton<GameController>.Instance.SelectedGun);
        // A second arrow press returns to gun 0.
        Run("arrow");
        Assert.Equal(0, Singleton<GameController>.Instance.SelectedGun);
        Assert.True(guns.playbtn.activeSelf);
    }

    [Fact]
    public void GunZeroIsOwnedAndASavedPurchaseIsKept()
    {
        PlayerPrefs.SetInt("Gun_1", 1);
        Example.Start("MainMenu");
        // Starting the menu also writes Gun_0 as owned and keeps the saved Gun_1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Gun_0"), PlayerPrefs.GetInt("Gun_1")));
        Run("arrow");
        Assert.True(Find<GunSelection>().playbtn.activeSelf);
    }

    [Fact]
    public void YesBuysTheGunAndCloseShowsPlay()
    {
        Example.Start("MainMenu");
        // 15000 is exactly the price checked below, so the purchase leaves the cash at 0.
        Run("cash 15000", "arrow", "buy");
        MainMenuUiController ui = Find<MainMenuUiController>();
        ConfirmationPopUp popUp = Find<ConfirmationPopUp>();
        Assert.True(popUp.confirmationPanel.activeSelf);
        Assert.False(ui.gunselectionUI.activeSelf);
        Run("yes");
        Assert.True(popUp.congratulationPanel.activeSelf);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Gun_1"), Constants.GetTotalCash()));
        Run("close");
        Assert.False(ui.confirmationUI.activeSelf);
        Assert.True(Find<GunSelection>().playbtn.activeSelf);
        Assert.Equal("0", Find<GunSelection>().totalCash.text);
    }

    [Theory]
    [InlineData(14999, "close")]
    [InlineData(15000, "no")]
    public void TooLittleCashOrNoKeepsTheGunLocked(int cash, string back)
    {
        Example.Start("MainMenu");
        Run("cash " + cash, "arrow", "buy");
        MainMenuUiController ui = Find<MainMenuUiController>();
        // At 14999, one below the price, the not-enough-cash panel opens instead of the
        // confirmation panel.
        Assert.Equal((cash >= 15000, cash < 15000), (ui.confirmationUI.activeSelf, ui.notenoughcashUI.activeSelf));
        Run(back);
        Assert.True(ui.gunselectionUI.activeSelf && Find<GunSelection>().buybtn.activeSelf);
        Assert.False(ui.confirmationUI.activeSelf || ui.notenoughcashUI.activeSelf);
        // Backing out leaves the gun unowned and the cash unchanged.
        Assert.Equal((0, cash), (PlayerPrefs.GetInt("Gun_1"), Constants.GetTotalCash()));
    }

    [Theory]
    [InlineData(0, "button")]
    [InlineData(1, null)]
    public void PlayLoadsThePlaySceneWithTheChoicesAfterTheLoadingPanel(int sound, string clip)
    {
        PlayerPrefs.SetInt("Gun_1", 1);
        Example.Start("MainMenu");
        StringWriter output = Capture();
        // A sound value of 0 means on, so only the first case plays the button clip.
        Run("sound " + sound, "level 2 3", "arrow", "play");
        Assert.True(Find<GunSelection>().loadingPanel.activeSelf);
        Assert.Equal(clip, Find<SoundController>().GetComponent<AudioSource>().lastPlayed?.name);
        // The loading panel appears at once; the play scene exists only after 0.1 to 0.2 s.
        Run("wait 0.1");
        Assert.Null(Find<LevelController>());
        Run("wait 0.1");
        Assert.NotNull(Find<LevelController>());
        Assert.Contains("banner hidden", output.ToString());
        GameController game = Singleton<GameController>.Instance;
        // "level 2 3" selects mission 2 and level 3, and the scene controller receives the same
        // mission number.
        Assert.Equal((1, 2, 3, 2), (game.SelectedGun, game.SelectedMission, game.SelectedLevel, Find<GameSceneController>().selectedMissionNo));
    }

    [Fact]
    public void SettingsAreOnByDefaultAndTotalsNeverDropBelowZero()
    {
        Assert.True(Constants.isSoundOn() && Constants.isMusicOn());
        Constants.setSound(1);
        Constants.setMusic(1);
        Assert.False(Constants.isSoundOn() || Constants.isMusicOn());
        // The setters add to the stored total, so 500 and then -200 leave 300; with medipacks, 3
        // and then -1 leave 2.
        Constants.SetTotalCash(500);
        Constants.SetTotalCash(-200);
        Constants.SetTotalMediPack(3);
        Constants.SetTotalMediPack(-1);
        Assert.Equal((300, 2), (Constants.GetTotalCash(), Constants.GetTotalMediPack()));
        // Subtracting 301 from 300 would give -1, so the total is held at 0; medipacks likewise go
        // from 2 to 0.
        Constants.SetTotalCash(-301);
        Constants.SetTotalMediPack(-3);
        Assert.Equal((0, 0), (Constants.GetTotalCash(), Constants.GetTotalMediPack()));
    }

    [Theory]
    [InlineData("1 3", 2)]
    [InlineData("2 3", 16)]
    public void LevelReadsItsMissionsIndex(string level, int index)
    {
        // With the inline data, level "1 3" reads index 2 and level "2 3" reads index 16 of the
        // level's arrays.
        Play(level);
        LevelController data = Find<LevelController>();
        Assert.Equal(data.totalNoOffEnemies[index], EnemyController.TotalEnemyLive);
        Assert.Equal(data.EnemiesGenerateSpeed[index], EnemyController.EnemyGenerateSpeed);
    }

    [Fact]
    public void BatchesComeWhenTheLastOneIsDeadUntilTheLevelIsCleared()
    {
        // Gun 1 kills an enemy in three hits, which is why each target below is shot three times.
        Play("1 3", 1);
        GameObject[] batch = Tagged("Enemy");
        Assert.Equal(new[] { "_0", "_1", "_2", "_3" }, batch.Select(e => e.name.Substring(e.name.IndexOf('_'))));
        Assert.Empty(Tagged("Civilian"));
        // The first batch holds four enemies and no civilian.
        Assert.Equal(4, GameSceneController.WavesCounter);
        foreach (GameObject enemy in batch.Take(3)) Shoot(enemy, 3);
        // Dead enemies are removed about 2 s after death, so the 2.1 s wait clears the three that
        // were shot.
        Run("wait 2.1");
        // No new batch spawns while one enemy is still alive.
        Assert.Equal(new[] { batch[3] }, Tagged("Enemy"));
        Shoot(batch[3], 3);
        Run("wait 2.1");
        GameObject next = Assert.Single(Tagged("Enemy"));
        Assert.EndsWith("_0", next.name);
        Assert.EndsWith("_1", Assert.Single(Tagged("Civilian")).name);
        // The next batch has one enemy and one civilian, and the counter drops to 1.
        Assert.Equal(1, GameSceneController.WavesCounter);
        Assert.False(Find<GamePopUp>().LevelCompletetionFire.activeSelf);
        Shoot(next, 3);
        Run("wait 2.1");
        Assert.True(Find<GamePopUp>().LevelCompletetionFire.activeSelf);
    }

    [Theory]
    [InlineData("1 1", 0, 0)]
    [InlineData("2 1", 2, 1)]
    public void EnemyFacesThePlayerWearsItsMissionsUniformAndFiresEveryTwoSeconds(string level, int uniform, int sound)
    {
        // The sound pref is 0 for on and 1 for off, which decides whether the fire clip plays.
        PlayerPrefs.SetInt("sound", sound);
        Play(level);
        GameObject enemy = Tagged("Enemy")[0];
        Assert.Equal(Yaw(enemy.transform.position, Find<PlayerController>().transform.position), enemy.transform.localEulerAngles.y, 3);
        string texture = enemy.GetComponent<CharacterMovement>().EnemyBody.GetComponent<SkinnedMeshRenderer>().material.mainTexture.name;
        // Each mission draws from a pair of consecutive uniform textures.
        Assert.Contains(texture, new[] { "uniform_" + uniform, "uniform_" + (uniform + 1) });
        Run("wait 1.8");
        // Nothing has fired by 1.8 s; by 2 s each enemy has done 5 damage, so three enemies would
        // leave 85 health.
        Assert.Equal(100, Find<PlayerController>().health);
        Run("wait 0.2");
        Assert.Equal(100 - 5 * Tagged("Enemy").Length, Find<PlayerController>().health);
        Assert.True(Anim(enemy, "canShoot"));
        // One "Shot(Clone)" is created per enemy, and each is destroyed after 1 s.
        Assert.Equal(Tagged("Enemy").Length, Count("Shot(Clone)"));
        Assert.Equal(sound == 0 ? "enemy_fire" : null, enemy.GetComponent<AudioSource>().lastPlayed?.name);
    }

    [Fact]
    public void DragMovesTheCrosshairAndFFiresOneRayThroughIt()
    {
        Play();
        Run("drag -50 20");
        // From the centre, "drag -50 20" places the crosshair at (-50, 20).
        Assert.Equal((-50f, 20f), (Find<DragCamera>().transform.localPosition.x, Find<DragCamera>().transform.localPosition.y));
        Run("drag 0 -20", "fire");
        Firing firing = Find<Firing>();
        Assert.Equal("gun_fire", firing.GetComponent<AudioSource>().lastPlayed.name);
        Assert.True(firing.mazzleImg.activeSelf);
        // Only the enemy under the crosshair is hit, and one hit from gun 0 takes 0.2 off its
        // fill.
        Assert.Equal(new[] { 1f, 0.8f, 1f }, Tagged("Enemy").Select(Fill));
        Run("wait 0.1");
        // The muzzle flash is hidden again within 0.1 s.
        Assert.False(firing.mazzleImg.activeSelf);
    }

    [Fact]
    public void CrosshairIsKeptWithinItsBounds()
    {
        Play();
        Transform crossHair = Find<DragCamera>().transform;
        Run("drag 500 0", "drag 0 500");
        // Drags are clamped, so the crosshair stops at ±199 horizontally and ±159 vertically.
        Assert.Equal((199f, 159f), (crossHair.localPosition.x, crossHair.localPosition.y));
        Run("drag -1000 -1000");
        Assert.Equal((-199f, -159f), (crossHair.localPosition.x, crossHair.localPosition.y));
    }

    [Theory]
    [InlineData(0, 5, 0.2f)]
    [InlineData(1, 3, 0.3f)]
    public void HitsTakeTheGunsDamageAndTheEnemyDiesWhenTheFillReachesZero(int gun, int shots, float fillBeforeDeath)
    {
        Play("1 1", gun);
        GameObject enemy = Tagged("Enemy")[0];
        // Gun 0 takes 0.2 per hit (four hits leave 0.2) and gun 1 takes 0.35 (two hits leave 0.3),
        // so the final shot takes the fill to zero or below.
        Shoot(enemy, shots - 1);
        Assert.Equal(fillBeforeDeath, Fill(enemy), 3);
        Assert.True(enemy.GetComponent<CharacterMovement>().EnemyBlood.activeSelf && Anim(enemy, "canHit"));
        Assert.DoesNotContain(Enumerable.Range(1, 6), i => Anim(enemy, "canDie" + i));
        Run("fire");
        // Exactly one of the six death animations is chosen.
        Assert.Single(Enumerable.Range(1, 6), i => Anim(enemy, "canDie" + i));
        // The collider is switched off so the body cannot be hit again.
        Assert.False(enemy.GetComponent<BoxCollider>().enabled);
        Run("wait 1.9");
        Assert.Contains(enemy, Tagged("Enemy"));
        // The dead enemy is removed between 1.9 and 2.1 s after death.
        Run("wait 0.2");
        Assert.DoesNotContain(enemy, Tagged("Enemy"));
    }

    [Fact]
    public void OneEnemyPrintsItsLineAndAHitBurstsElevenCoins()
    {
        Example.Start("MainMenu");
        Host.Load("PlayScene");
        GameSceneController scene = Find<GameSceneController>();
        // Keeping only prefab 1 makes every spawned enemy this type, which is the one that prints
        // the "Hey you" line.
        scene.enemyPrefabs = new[] { scene.enemyPrefabs[1] };
        StringWriter output = Capture();
        Run("wait 0.1");
        Assert.Contains("Hey you sound plays", output.ToString());
        Shoot(Tagged("Enemy")[0], 1);
        // The coins appear between 0.9 and 1.1 s after the hit.
        Run("wait 0.9");
        Assert.Equal(0, Count("Coin(Clone)"));
        Run("wait 0.2");
        Assert.Equal(11, Count("Coin(Clone)"));
        // Every coin gets an upward force so that the burst rises.
        Assert.All(Host.Roots().Where(g => g.name == "Coin(Clone)"), c => Assert.True(c.GetComponent<Rigidbody>().force.y > 0));
        // The coins are gone by 3.3 s after the hit.
        Run("wait 2.3");
        Assert.Equal(0, Count("Coin(Clone)"));
    }

    [Fact]
    public void CivilianShoutsFacesThePlayerAndLeavesAfterFiveSeconds()
    {
        Play();
        GameObject civilian = Assert.Single(Tagged("Civilian"));
        // The animation index is inferred from the clip: "shout_help" goes with shout 1 and any
        // other clip with shout 2.
        int shout = civilian.GetComponent<AudioSource>().lastPlayed.name == "shout_help" ? 1 : 2;
        Assert.True(Anim(civilian, "canShout" + shout));
        Assert.Equal(Yaw(civilian.transform.position, Find<PlayerController>().transform.position), civilian.transform.localEulerAngles.y, 3);
        Run("wait 4.8");
        Assert.False(Anim(civilian, "canSit"));
        Run("wait 0.2");
        // The civilian sits down at 5 s.
        Assert.True(Anim(civilian, "canSit"));
        // After sitting, TakeSpowningPoint returns 3.
        Assert.Equal(3, Find<LevelController>().TakeSpowningPoint());
        Run("wait 1");
        Assert.Empty(Tagged("Civilian"));
        GameObject male = (GameObject)UnityEngine.Object.Instantiate(Find<GameSceneController>().civilianPrefabs[0], new Vector3(0, 0, 50), Quaternion.identity);
        // The male civilian's second material uses cloth texture 0 or 2.
        Assert.Contains(male.GetComponent<CivilianController>().upperBody.materials[1].mainTexture.name, new[] { "cloth_0", "cloth_2" });
    }

    [Fact]
    public void ReloadingBlocksEnemyDamageButShootingACivilianEndsTheGame()
    {
        Play();
        // While reloading, enemy hits do no damage, but a hit on a civilian still counts.
        Find<PlayerController>().IsReload = true;
        Shoot(Tagged("Enemy")[0], 1);
        Assert.Equal(1f, Fill(Tagged("Enemy")[0]));
        GameObject civilian = Tagged("Civilian")[0];
        Shoot(civilian, 1);
        Assert.True(Anim(civilian, "canDie1"));
        Assert.True(PopUp("CivilianMsgPopUp"));
        // The game-over pop-up appears between 3.8 and 4.1 s after the civilian message.
        Run("wait 3.8");
        Assert.False(PopUp("GameOverPopUp"));
        Run("wait 0.3");
        Assert.True(PopUp("GameOverPopUp"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RunningOutOfHealthEndsTheGameOnce()
    {
        Play();
        StringWriter output = Capture();
        // Enemy fire drains health until it runs out, which happens between 13.7 and 14.2 s into
        // this level; only then is time frozen.
        Run("wait 13.7");
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.5");
        Assert.Equal(0, Time.timeScale);
        // Only one game-over pop-up exists, even though enemies keep firing.
        Assert.Single(Find<GamePopUp>().transform.children, t => t.name == "GameOverPopUp(Clone)");
        Assert.Contains("screen Game Over", output.ToString());
    }

    [Theory]
    [InlineData("1 1", false, "Civilian_1", "GameClearPopUp")]
    [InlineData("2 1", true, "Civilian_2", "GameOverPopUp")]
    public void LevelClearCelebratesThenPausesWithTheClearPopUpUnlessACivilianWasShot(string level, bool shootCivilian, string celebrating, string popUp)
    {
        Play(level, 1);
        // Gun 1 clears every enemy of the first batch with three shots each.
        foreach (GameObject enemy in Tagged("Enemy")) Shoot(enemy, 3);
        Run("wait 2.1");
        Transform fire = Find<GamePopUp>().LevelCompletetionFire.transform;
        Assert.True(fire.gameObject.activeSelf);
        // Only the celebration child that matches the mission is active.
        Assert.Equal(new[] { celebrating }, fire.children.Where(c => c.gameObject.activeSelf).Select(c => c.name));
        // A civilian shot during the celebration turns the pending clear into a game over.
        if (shootCivilian) Shoot(Tagged("Civilian")[0], 1);
        Run("wait 2.8");
        Assert.Equal(1, Time.timeScale);
        // The pause and the pop-up come between 2.8 and 3.1 s after the clear.
        Run("wait 0.3");
        Assert.Equal(0, Time.timeScale);
        Assert.True(PopUp(popUp));
        Assert.False(PopUp(popUp == "GameOverPopUp" ? "GameClearPopUp" : "GameOverPopUp"));
    }

    [Fact]
    public void PauseHidesTheGunPausesAndShowsThePopUpAndAnAd()
    {
        Play();
        StringWriter output = Capture();
        Run("pause");
        // Pausing hides the gun and freezes time at once.
        Assert.False(Find<Firing>().Gun.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(PopUp("PausePopUp"));
        // The ad and screen lines come from console output, not from scene objects.
        Assert.Contains("static ad", output.ToString());
        Assert.Contains("screen Game Pause", output.ToString());
    }
}
