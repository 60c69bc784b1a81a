/*
 * Drives game components directly through the test engine and checks their results. Private fields
 * are filled by name through Scenes.Set. Scenes are assembled inside Engine.Build, and time moves
 * only when Engine.RunFrame or a Session wait advances it. Routine, Data and DragThreshold wrap
 * the setup that several assertions share. Console output is captured with Console.SetOut where a
 * test checks the logged warnings and errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TileIconManager.IconType;

public class ComponentTests
{
    /// <summary>
    /// Runs one 0.25 s frame before starting the coroutine on a new RoutineRunner, then six more
    /// 0.25 s frames, and returns every value the routine sent. Values are rounded to three
    /// decimals so float drift does not break the comparisons. Time.timeScale is set to 1 first, so
    /// the expected values assume unscaled 0.25 s steps.
    /// </summary>
    private static List<float> Routine(Func<Action<float>, IEnumerator> routine)
    {
        Time.timeScale = 1f;
        var values = new List<float>();
        Engine.RunFrame(0.25f);
        new GameObject().AddComponent<RoutineRunner>().StartCoroutine(routine(v => values.Add(MathF.Round(v, 3))));
        for (int i = 0; i < 6; i++) Engine.RunFrame(0.25f);
        return values;
    }

    /// <summary>
    /// Builds an AnimationData over a linear 0-to-1 curve with intensity 2, so a sample is twice
    /// the fraction of the duration played; for example, 0.5 s of a 2 s animation gives 0.25 × 2 =
    /// 0.5.
    /// </summary>
    private static AnimationData Data(float duration, bool looping = false) =>
        Scenes.Set(new AnimationData(), ("_animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)), ("_animationDuration", duration),
            ("_animationIntensity", 2f), ("_looping", looping));

    /// <summary>
    /// Returns the pixelDragThreshold that InputManager writes into its EventSystem when built at
    /// the given Screen.dpi. The threshold is zeroed first, so the result can only come from
    /// InputManager. The old dpi is restored so later code sees the usual value.
    /// </summary>
    private static int DragThreshold(float dpi)
    {
        float old = Screen.dpi;
        Screen.dpi = dpi;
        EventSystem events = null;
        Engine.Build(() =>
        {
            events = new GameObject().AddComponent<EventSystem>();
            events.pixelDragThreshold = 0;
            Scenes.Set(events.gameObject.AddComponent<InputManager>(), ("_eventSystem", events));
        });
        Screen.dpi = old;
        return events.pixelDragThreshold;
    }

    [Fact]
    public void AssetCollectionsLookUpByKeyAndReportBadEntries()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        TileIcon tree = new GameObject().AddComponent<TileIcon>(), factory = new GameObject().AddComponent<TileIcon>();
        TileIconAssestCollection.TileIcon Entry(TileIconManager.IconType key, TileIcon value) =>
            Scenes.Set(new TileIconAssestCollection.TileIcon(), ("_key", key), ("_value", value));
        var icons = ScriptableObject.CreateInstance<TileIconAssestCollection>();
        icons.name = "icons";
        // Duplicate keys keep the first entry, so the second Tree entry is dropped and AllAssets
        // lists tree and factory once each. The null entry is skipped with a warning, and a key
        // not in the list logs an error and gives null.
        Scenes.Set(icons, ("_assetList", new[] { Entry(Tree, tree), null, Entry(Tree, factory), Entry(Factory, factory) }));
        Assert.Same(tree, icons.GetAsset(Tree));
        Assert.Equal(new[] { tree, factory }, icons.AllAssets);
        Assert.True(icons.HasAsset(Factory));
        Assert.False(icons.HasAsset(Volcano));
        Assert.Null(icons.GetAsset(Volcano));
        string logged = log.ToString();
        Assert.Contains("[warning] Found an empty entry in the 'icons'", logged);
        Assert.Contains("[error] An asset with by the name of 'Tree' already exists", logged);
        Assert.Contains("[error] Asset 'Volcano' does not exist", logged);

        // The list is looked up by material name; the second "a" is dropped, so AllAssets holds
        // only the first two materials.
        Material[] materials = { new Material { name = "a" }, new Material { name = "b" }, new Material { name = "a" } };
        var list = Scenes.Set(ScriptableObject.CreateInstance<AssetCollectionList<Material>>(), ("_assetList", materials));
        Assert.Same(materials[1], list.GetAsset("b"));
        Assert.Equal(materials.Take(2), list.AllAssets);
    }

    [Fact]
    public void AnimationDataAndCurveRoutinesSendEachFrameThenTheEnd()
    {
        AnimationData once = Data(2f), loop = Data(2f, true);
        // 0.5 s of 2 s is a quarter: the curve gives 0.25 and intensity 2 doubles it to 0.5, while
        // Progress reports the elapsed seconds.
        Assert.Equal(0.5f, once.Update(0.5f), 3);
        Assert.Equal(0.5f, once.Progress);
        Assert.False(once.Done);
        // Going past the end marks the animation done, and Progress stops at the 2 s duration
        // rather than reaching 5.5.
        once.Update(5f);
        Assert.True(once.Done);
        Assert.Equal(2f, once.Progress);
        // A looping animation wraps 3 s to 1 s of its 2 s cycle: the curve gives 0.5, times 2 is
        // 1, and it never reports done.
        Assert.Equal(1f, loop.Update(3f), 3);
        Assert.False(loop.Done);

        AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 2f);
        // Over a 1 s curve rising to 2, each 0.25 s frame adds 0.5, and the final 2 is sent again
        // as the end value. With a speed of 2, each frame covers half the curve, giving 1, then 2,
        // then the end.
        Assert.Equal(new[] { 0.5f, 1f, 1.5f, 2f, 2f }, Routine(send => curve.PerformRoutine(send)));
        Assert.Equal(new[] { 1f, 2f, 2f }, Routine(send => curve.PerformRoutine(send, () => 2f)));
        // AnimationData is expected to send the four frame values with no repeated end value,
        // unlike the curve routine.
        Assert.Equal(new[] { 0.5f, 1f, 1.5f, 2f }, Routine(send => Data(1f).PerformRoutine(send)));
        Assert.Equal(new[] { 1f, 2f }, Routine(send => Data(1f).PerformRoutine(send, () => 2f)));
    }

    [Fact]
    public void AnimationCollectionPlaysItsAnimationsTogetherBothWays()
    {
        Time.timeScale = 1f;
        DOTweenAnimationCollection collection = null;
        var shown = new Transform[2];
        Engine.Build(() =>
        {
            collection = new GameObject().AddComponent<DOTweenAnimationCollection>();
            // Animation i scales its object to 2 + i over 0.5 + i/2 seconds: the first to 2 in 0.5
            // s, the second to 3 in 1 s. The collection therefore finishes when the longer one
            // does.
            Scenes.Set(collection, ("_animations", new[] { 0, 1 }.Select(i => Scenes.Set((shown[i] = new GameObject().transform).gameObject
                .AddComponent<DOTweenAnimation>(), ("_endValue", Vector3.one * (2 + i)), ("_duration", 0.5f + i / 2f))).ToArray()));
        });
        var completed = new List<bool>();
        collection.AnimationCompleteEvent += completed.Add;
        collection.PlayForward();
        Assert.True(collection.IsPlaying);
        Engine.RunFrame(0.5f);
        collection.Pause();
        Assert.False(collection.IsPlaying);
        // A 0.5 s frame passes while paused; the first animation already ended at 0.5 s so its
        // scale stays 2, and the second must still need 0.5 s after resuming.
        Engine.RunFrame(0.5f);
        Assert.Equal(Vector3.one * 2f, shown[0].localScale);
        collection.PlayForward();
        Engine.RunFrame(0.25f);
        Assert.Empty(completed);
        Engine.RunFrame(0.25f);
        // The second 0.25 s frame after resuming brings the longer animation to its 1 s end, and
        // only then does the collection fire once, with true for forward play.
        Assert.Equal(new[] { true }, completed);
        Assert.Equal(Vector3.one * 3f, shown[1].localScale);
        // Playing backwards for 1 s returns both objects to scale one and fires completion with
        // false.
        collection.PlayBackwards();
        for (int i = 0; i < 4; i++) Engine.RunFrame(0.25f);
        Assert.Equal(new[] { true, false }, completed);
        Assert.All(shown, s => Assert.Equal(Vector3.one, s.localScale));
    }

    [Fact]
    public void ClockwiseComparersSortAroundTheOriginNearerFirst()
    {
        // Expected order around the center, read with x to the right and z up: from (-1, -1)
        // through west, north and east. (1, 0) comes before (2, 0) because the nearer of two
        // points in the same direction comes first.
        var expected = new[] { (-1f, -1f), (-1f, 0f), (0f, 1f), (1f, 0f), (2f, 0f), (0f, -1f) };
        var mixed = expected.Reverse().ToArray();
        // Points go in reversed and offset by the center. The 3D y varies per point but is dropped
        // when results are compared, and the 2D points use y where the 3D ones use z.
        object[] points = mixed.Select(p => (object)new Vector3(1f + p.Item1, p.Item2 * 5f, 1f + p.Item2)).ToArray();
        object[] points2D = mixed.Select(p => (object)new Vector2(1f + p.Item1, 1f + p.Item2)).ToArray();
        Array.Sort(points, new ClockwiseComparer(new Vector3(1f, 0f, 1f)));
        Array.Sort(points2D, new ClockwiseComparer2D(new Vector2(1f, 1f)));
        Assert.Equal(expected, points.Cast<Vector3>().Select(v => (v.x - 1f, v.z - 1f)));
        Assert.Equal(expected, points2D.Cast<Vector2>().Select(v => (v.x - 1f, v.y - 1f)));
    }

    [Fact]
    public void SceneAndHelperComponentsDoTheirJobs()
    {
        var session = new Session();
        var logo = Session.Find<SpriteRenderer>("WelcomeSceneUI/Logo");
        string Sprite(string wait)
        {
            session.Run(wait);
            return logo.sprite.name;
        }
        // The waits add up to 0.1, 0.3, 0.5, 0.9 and 1.7 s, and the logo is expected to step
        // through three sprites and return to the first.
        Assert.Equal(new[] { "logo 1", "logo 2", "logo 3", "logo 3", "logo 1" },
            new[] { "wait 0.1", "wait 0.2", "wait 0.2", "wait 0.4", "wait 0.8" }.Select(Sprite));

        // 96 dpi is expected to give a threshold of 10 pixels, and 320 dpi one of 20.
        Assert.Equal(10, DragThreshold(96f));
        Assert.Equal(20, DragThreshold(320f));
        Assert.Equal(0, new GameObject().AddComponent<GraphicRaycastTarget>().Rebuild());

        Material[] options = { new Material(), new Material() };
        MeshRenderer[] meshes = null;
        Transform floor = null, wall = null;
        Engine.Build(() =>
        {
            new GameObject("Camera", typeof(Camera)).transform.position = new Vector3(1f, 2f, 3f);
            floor = new GameObject("Floor", typeof(ReflectionProbe), typeof(RealtimeReflection)).transform;
            wall = new GameObject("Wall", typeof(ReflectionProbe), typeof(RealtimeReflection1)).transform;
            var tree = new GameObject();
            meshes = new[] { 0, 1 }.Select(_ => new GameObject().AddComponent<MeshRenderer>()).ToArray();
            Array.ForEach(meshes, m => m.transform.SetParent(tree.transform));
            Scenes.Set(tree.AddComponent<MaterialRandomizer>(), ("_materialOptions", options));
        });
        // The randomizer is expected to give one of the options to the first mesh under its object
        // and to leave the second without a material.
        Assert.Contains(meshes[0].sharedMaterial, options);
        Assert.Null(meshes[1].sharedMaterial);
        session.Run("wait 0.1");
        // With the camera at (1, 2, 3), the floor probe is expected to mirror it in y and the wall
        // probe in z.
        Assert.Equal(new Vector3(1f, -2f, 3f), floor.position);
        Assert.Equal(new Vector3(1f, 2f, -3f), wall.position);
    }
}
