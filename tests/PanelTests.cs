/*
 * Exercises small UI and scene behaviours frame by frame: a sliding panel and its toggle button,
 * tab buttons with a veto, an asteroid that turns only while rendered, a shell's one-time pooled
 * explosion, an instantiator's child copy and the drag-drop root. Each test builds its components
 * with Add, advances the engine with Frames, and checks positions, active flags and events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void TheSlideButtonTogglesThePanelAndAMovingPanelRefuses()
    {
        UIEventListener button = Add<UIEventListener>();
        Vector3 shown = new Vector3(100f, 0f, 0f);
        Vector3 hidden = new Vector3(-300f, 0f, 0f);
        Vector3 flipped = new Vector3(-1f, 1f, 1f);
        UISlidingPanel panel = Add<UISlidingPanel>("_buttonSlide", button, "_state", UISlidingPanel.State.Hidden, "_shownPosition", shown, "_hiddenPosition", hidden, "_hiddenButtonScale", flipped);
        panel.GetComponent<TweenPosition>().enabled = false;
        string log = "";
        panel.onShown += () => log += "shown ";
        panel.onHidden += () => log += "hidden";
        Frames();
        Assert.Equal(hidden, panel.transform.localPosition);
        Assert.Equal(flipped, button.transform.localScale);

        // While the panel moves, Hide and a second click are refused and an error is logged, so
        // the panel still ends up shown.
        button.SendMessage("OnClick");
        panel.Hide();
        button.SendMessage("OnClick");
        Assert.Equal(UISlidingPanel.State.Moving, panel.state);
        Frames(3);
        Assert.Equal(shown, panel.transform.localPosition);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Contains("Invalid current panel state", Output);

        button.SendMessage("OnClick");
        panel.Show();
        Frames(3);
        Assert.Equal(hidden, panel.transform.localPosition);
        Assert.Equal(UISlidingPanel.State.Hidden, panel.state);
        // Each completed move fires its event once; the refused calls fire nothing.
        Assert.Equal("shown hidden", log);
    }

    [Fact]
    public void TabsFollowTheirSendersUnlessVetoedAndAnIndexOutsideDimsAll()
    {
        List<GameObject>[] lists = new List<GameObject>[4];
        for (int i = 0; i < lists.Length; i++)
        {
            lists[i] = new List<GameObject> { new GameObject(), new GameObject() };
        }
        TabButtonsView view = Add<TabButtonsView>("_dimmers", lists[0], "_activeTabButton", lists[1], "_tabs", lists[2], "_tabButtonSenders", lists[3], "_activatedTabOnStart", 1);
        List<int> changes = new List<int>();
        view.OnTabChanged += changes.Add;
        Frames();
        // Tab 1 starts active: dimmer 0 is on, and button 1 and tab 1 are shown.
        Assert.Equal("10 01 01", Shown(lists));

        view.OnTabPressed(lists[3][0]);
        // After the veto, pressing sender 1 is ignored, and so is an object that is not a sender.
        // Tab 0 from the first press therefore stays.
        view.Init(i => i != 1);
        view.OnTabPressed(lists[3][1]);
        view.OnTabPressed(new GameObject());
        Assert.Equal("01 10 10", Shown(lists));

        // Index 5 matches no tab. Every dimmer turns on and no button or tab shows, yet the change
        // event still reports 5.
        view.SetSelected(5);
        Assert.Equal("11 00 00", Shown(lists));
        Assert.Equal(new[] { 1, 0, 5 }, changes);
    }

    [Fact]
    public void AnAsteroidTurnsOnlyWhileVisible()
    {
        AsteroidRotator asteroid = Add<AsteroidRotator>("yRotationSpeed", 20f);
        Renderer renderer = asteroid.gameObject.AddComponent<Renderer>();
        // Two frames of 0.5 s at 20 degrees per second add 20 degrees around y.
        Frames(2, 0.5f);
        Assert.Equal(new Vector3(1f, 20f, 1f), asteroid.transform.localEulerAngles);

        // With the renderer off, the angles do not change.
        renderer.enabled = false;
        Frames(2, 0.5f);
        Assert.Equal(new Vector3(1f, 20f, 1f), asteroid.transform.localEulerAngles);
    }

    [Fact]
    public void AShellBurstsOnceIntoAPooledExplosionAndLivesFiveAndAHalfSeconds()
    {
        TimeoutPoolItemDestructor prefab = Add<TimeoutPoolItemDestructor>("_timeout", 1f);
        prefab.gameObject.SetActive(false);
        Transform field = new GameObject("field").transform;
        ShellDestroy shell = Add<ShellDestroy>("Explosion", prefab.transform);
        shell.transform.parent = field;
        // The second call adds nothing, so the field holds only the shell and one explosion.
        Call(shell, "IsBoom");
        Call(shell, "IsBoom");
        Assert.Equal(2, field.childCount);
        TimeoutPoolItemDestructor explosion = field.GetChild(1).GetComponent<TimeoutPoolItemDestructor>();
        // The explosion's 1 s timeout ends after the second 0.5 s frame. It is then deactivated
        // and back in the pool, which hands out the same instance.
        Frames(1, 0.5f);
        Assert.True(explosion.gameObject.activeSelf);
        Frames(1, 0.5f);
        Assert.False(explosion.gameObject.activeSelf);
        Assert.Same(explosion, Pool.Instance.Pop(prefab));

        // Eleven frames of 0.5 s: the shell is still there at 5.5 s and gone at 6 s. Unity's ==
        // reports a destroyed object as null.
        Frames(9, 0.5f);
        Assert.True(shell != null);
        Frames(1, 0.5f);
        Assert.True(shell == null);
    }

    [Fact]
    public void AnInstantiatorHoldsAPrefabCopyWhileEnabled()
    {
        Instantiator holder = Add<Instantiator>("_prefab", new GameObject("turret"));
        GameObject copy = ((Transform)Assert.Single(holder.transform)).gameObject;
        // Disabling deactivates the copy at once, but the copy is destroyed only after the frame.
        holder.enabled = false;
        Assert.False(copy.activeSelf);
        Assert.True(copy != null);
        Frames();
        Assert.True(copy == null);

        holder.enabled = true;
        Assert.Single(holder.transform);
    }

    [Fact]
    public void TheNewestDragDropRootHoldsTheDraggedItems()
    {
        // Each DragDropRoot sets the static root when it wakes, so the last one added holds it.
        Add<DragDropRoot>();
        DragDropRoot newest = Add<DragDropRoot>();
        Assert.Same(newest.transform, DragDropRoot.root);
    }

    private static string Shown(List<GameObject>[] lists)
    {
        // Encodes each of the first three lists as 1 for active and 0 for inactive; the senders
        // list is left out.
        return string.Join(" ", lists.Take(3).Select(l => string.Concat(l.Select(go => go.activeSelf ? 1 : 0))));
    }
}
