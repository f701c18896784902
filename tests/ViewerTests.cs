/*
 * Covers small viewer and gameplay behaviours: the dragon viewer's clip buttons, arrow-key
 * attacks, mouse-to-world logging, hits from the player and timed self-destruction. It also checks
 * the accessories list that logs the name of skill 1. Logged captures console output around a run,
 * and Animated builds an animator whose clips each last 0.5 s, so the tests can check which state
 * is playing.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewerTests : SceneTest
{
    static string Logged(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally block restores the console even if the run throws, so later tests still
        // write to the real output.
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static Animator Animated(string name, params string[] clips)
    {
        Animator animator = new GameObject(name).AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = Array.ConvertAll(clips, c => new AnimationClip { name = c, length = 0.5f }) };
        return animator;
    }

    static bool Playing(Animator animator, string state) { return animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

    [Fact]
    public void TheDragonViewerCrossFadesToTheClickedClip()
    {
        Animator animator = Animated("dragon", "idle", "fly");
        animator.gameObject.AddComponent<BossDragon>();
        EngineHost.Frame();
        // Clicking the GUI button labelled "fly" cross-fades the dragon to that clip.
        EngineHost.ClickGUI("fly");
        EngineHost.Frame();
        Assert.True(Playing(animator, "fly"));
    }

    [Fact]
    public void AnArrowKeyAttacksThatWayThenTheHeroGoesBack()
    {
        Animator animator = Animated("hero", "p_bai_attack 1", "p_bai_hx");
        PCtrl hero = animator.gameObject.AddComponent<PCtrl>();
        hero.animator = animator;
        hero.gameObject.AddComponent<Rigidbody2D>();
        // The scale starts at (2, 2), so facing is checked by the sign of x with its size kept.
        hero.transform.localScale = new Vector3(2, 2, 1);
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.LeftArrow);
        EngineHost.Frame();
        Assert.True(Playing(animator, "p_bai_attack 1"));
        // Left arrow plays the attack, moves at 35 to the left and flips the x scale to -2.
        Assert.Equal("(-35.0, 0.0)", hero.GetComponent<Rigidbody2D>().velocity.ToString());
        Assert.Equal(-2, hero.transform.localScale.x);
        // 0.6 s outlasts the 0.5 s attack clip, so the hero is back in the idle clip. Right arrow
        // then restores the facing and the positive speed.
        EngineHost.Run(0.6f);
        Assert.True(Playing(animator, "p_bai_hx"));
        EngineHost.PressKey(KeyCode.RightArrow);
        EngineHost.Frame();
        Assert.Equal(2, hero.transform.localScale.x);
        Assert.Equal(35, hero.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ClicksHitsAndLifetimes()
    {
        Add<Camera>("camera").tag = "MainCamera";
        Add<PositionInWorld>("pointer");
        EngineHost.Frame();
        EngineHost.MouseDown(0, new Vector3(1280, 720, 0));
        string log = Logged(() => EngineHost.Frame());
        // The screen point (1280, 720) is logged together with its world position under the main
        // camera.
        Assert.Contains("Mouse Position : (1280.0, 720.0, 0.0), (8.9, 5.0, 0.0)", log);

        HitDirection ball = Add<HitDirection>("ball");
        Rigidbody2D body = ball.gameObject.AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(3, -4);
        GameObject wall = new GameObject("wall");
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
        // A wall not tagged "Player" leaves the velocity alone.
        Assert.Equal("(3.0, -4.0)", body.velocity.ToString());
        wall.tag = "Player";
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
        // A hit from the player turns (3, -4), length 5, into (13.8, 18.4), which is (0.6, 0.8) ×
        // 23: x keeps its direction, y turns upward and the speed becomes 23.
        Assert.Equal("(13.8, 18.4)", body.velocity.ToString());

        Destroy timed = Add<Destroy>("timed");
        EngineHost.Run(1.9f);
        Assert.True(timed);
        EngineHost.Run(0.2f);
        // The object still exists at 1.9 s and is gone by 2.1 s.
        Assert.False(timed);
    }

    [Fact]
    public void AccessoriesReadSkillOne()
    {
        Singleton.Instance.InitDB();
        Singleton.Instance.DBH.Execute("INSERT INTO base_skill VALUES (1, 'Fire ball')");
        GameObject list = new GameObject("list");
        list.AddComponent<GridLayoutGroup>();
        list.AddComponent<LayoutElement>();
        list.AddComponent<AccessoriesSprite>()._parent = new GameObject("parent", typeof(RectTransform));
        // The log line carries the name stored in row 1 of base_skill.
        Assert.Contains("技能test:Fire ball", Logged(() => EngineHost.Frame()));
    }
}
