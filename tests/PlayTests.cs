/*
 * Plays two-player rounds through a Session that scripts pad 1, keyboard and mouse input and
 * waits, then reads the scene by object path. Each test starts from a fresh round built in the
 * field initializer, since xUnit makes a new class instance per test. Press, Sounds and the Find
 * helpers turn input scripts and output lines into values to compare. Assertions often pack
 * several results into one tuple. Both markers start on tile 15, so most placements land there.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Play issue: aim, place, inventory, camera, meteorite and volcano in a round (pad 1 The Enterprise, keyboard and mouse Daddy Nature).</summary>
public class PlayTests
{
    private const string Enterprise = "The Enterprise/", DaddyNature = "Daddy Nature/";
    private readonly Session _session = new Session("pad 1").StartRound();

    private static T Find<T>(string path) where T : Component => Session.Find<T>(path);
    private static Tile Tile(int i) => Find<Tile>($"Planet/Tile {i}");
    private static TileIndicator Marker(string side) => Find<TileIndicator>(side + "TileIndicator");
    private static string MarkerMaterial(string side) => Marker(side).GetComponent<MeshRenderer>().sharedMaterial.name;
    /// <summary>
    /// The side constants end in a slash for building child paths, so it is trimmed to find the
    /// player's own object.
    /// </summary>
    private static GamePlayer Player(string side) => Find<GamePlayer>(side.TrimEnd('/'));
    private static Transform CameraOf(string side) => Find<Camera>(side + "Pivot/Camera").transform;
    /// <summary>
    /// Counts output lines that begin with "[sound] " plus the clip name, so each time a clip plays
    /// adds one.
    /// </summary>
    private int Sounds(string clip) => _session.Output.Split('\n').Count(l => l.StartsWith("[sound] " + clip));
    /// <summary>
    /// A full press is down, 0.1 s, up, then 0.1 s, so each Press advances the round by 0.2 s.
    /// </summary>
    private void Press(string input) => _session.Run(input + " down", "wait 0.1", input + " up", "wait 0.1");

    [Fact]
    public void AimMovesTheCrosshairWithinItsHalfAndMarksTheTileUnderIt()
    {
        var aim = Find<Crosshair>(DaddyNature + "Canvas/Crosshair");
        // At round start, Daddy Nature's marker sits on tile 15 at the tile's position and uses
        // the "can place" material.
        Assert.Equal((Tile(15), "can place", Tile(15).transform.position), (Marker(DaddyNature).CurrentTile, MarkerMaterial(DaddyNature), Marker(DaddyNature).transform.position));
        // Moving the mouse and then stopping takes the crosshair off tile 15; a ray from the
        // camera through the crosshair must hit the tile the marker now reports.
        _session.Run("mouse move 3 2", "wait 0.1", "mouse move 0 0");
        Physics.Raycast(Find<Camera>(DaddyNature + "Pivot/Camera").ScreenPointToRay(aim.Position), out RaycastHit hit);
        Tile aimed = hit.collider.GetComponent<Tile>();
        Assert.NotEqual(Tile(15), aimed);
        Assert.Equal(aimed, Marker(DaddyNature).CurrentTile);
        // Pushing both crosshairs toward the screen middle for 2 s pins each at x = 960, the edge
        // of its half. The ray there hits nothing, and the marker keeps the last tile it had
        // instead of clearing.
        _session.Run("mouse move -100 0", "pad 1 rightstick 1 0", "wait 2");
        Assert.Equal(960, aim.Position.x);
        Assert.Equal(960, Find<Crosshair>(Enterprise + "Canvas/Crosshair").Position.x);
        Assert.False(Physics.Raycast(Find<Camera>(DaddyNature + "Pivot/Camera").ScreenPointToRay(aim.Position), out hit));
        Assert.NotNull(Marker(DaddyNature).CurrentTile);
    }

    [Fact]
    public void FirePlacesTheSelectedItemOnTheMarkedTile()
    {
        _session.Run("pad 1 A down", "wait 0.1", "pad 1 A up");
        GameObject factory = Tile(15).TileObject;
        // Right after placing, the factory is part way through its spawn scale at 1.1 and the
        // spawn sound has played once. The scale is rounded to one decimal to absorb timing.
        Assert.Equal((1.1f, 1, 1), (Mathf.RoundToInt(factory.transform.localScale.x * 10) / 10f, Player(Enterprise).Score, Sounds("TileObjectSpawnScale")));
        Image icon = Find<Image>(Enterprise + "Canvas/Inventory/Items/Factory/Frame/Icon");
        // During the cooldown, the item icon turns grayscale and the marker over the now taken
        // tile shows "cannot place".
        Assert.Equal(("grayscale ui", "cannot place"), (icon.material.name, MarkerMaterial(Enterprise)));
        _session.Run("wait 0.9");
        Image radial = Find<Image>(Enterprise + "Canvas/Inventory/Items/Factory/Frame/Cooldown");
        // About 1 s after placing, the radial cooldown fill is between 0.1 and 0.3.
        Assert.InRange(radial.fillAmount, 0.1f, 0.3f);
        // With only The Enterprise owning a tile, contention is all on one side: slider 1, and
        // 100% against 0%.
        Assert.Equal((1f, "100%", "0%"), (Find<Slider>("HUD/Contention/Slider").value, Find<Text>("HUD/Contention/Left").text, Find<Text>("HUD/Contention/Right").text));
        Assert.Equal("Factory(Clone)", factory.name);
        _session.Run("wait 2.25");
        // By 3.25 s after placing, the cooldown is over: the radial is full, the icon material is
        // back to default and the factory has settled at scale one.
        Assert.Equal((1f, "default ui", Vector3.one), (radial.fillAmount, icon.material.name, factory.transform.localScale));
    }

    [Fact]
    public void FireOnATakenTileOrDuringTheCooldownPlacesNothing()
    {
        // Daddy Nature takes tile 15 first, so The Enterprise's placement on the same tile fails
        // and, as the next line checks, starts no cooldown.
        Press("mouse");
        Press("pad 1 A");
        Assert.False(Find<ItemView>(Enterprise + "Canvas/Inventory/Items/Factory").InCooldown);
        _session.Run("mouse move 3 2", "wait 0.1", "mouse move 0 0");
        Tile other = Marker(DaddyNature).CurrentTile;
        // This click on a free tile comes inside Daddy Nature's cooldown, so nothing is placed and
        // the score stays 1.
        Press("mouse");
        Assert.Equal((null, 1, 0), (other.TileObject, Player(DaddyNature).Score, Player(Enterprise).Score));
        // After 3 s the cooldown is over, so the click places on the free tile, and the marker
        // over it then reads "cannot place".
        _session.Run("wait 3");
        Press("mouse");
        Assert.Equal((2, "cannot place"), (Player(DaddyNature).Score, MarkerMaterial(DaddyNature)));
    }

    [Fact]
    public void InventoryStepsOneSlotPerPressWithTheSelectSound()
    {
        var inventory = Find<InventoryView>(DaddyNature + "Canvas/Inventory");
        Press("key E");
        // Each E press moves one slot and plays the select sound once; Volcano is the slot after
        // Tree, and its frame turns green.
        Assert.Equal((InventoryItemType.Volcano, 1), (inventory.CurrentItem.Type, Sounds("InventorySlotSelect")));
        Assert.Equal("green frame", Find<Image>(DaddyNature + "Canvas/Inventory/Items/Volcano/Frame").sprite.name);
        Press("key Q");
        Assert.Equal((InventoryItemType.Tree, 2), (inventory.CurrentItem.Type, Sounds("InventorySlotSelect")));
    }

    [Fact]
    public void InventoryStaysAtEitherEnd()
    {
        // At index 0, neither Q nor the pad's shoulder presses change either inventory, and no
        // select sound plays.
        Press("key Q");
        Press("pad 1 LeftShoulder");
        Press("pad 1 RightShoulder");
        Assert.Equal((0, 0, 0), (Find<InventoryView>(DaddyNature + "Canvas/Inventory").SelectedIndex, Find<InventoryView>(Enterprise + "Canvas/Inventory").SelectedIndex, Sounds("InventorySlotSelect")));
        Press("key E");
        Press("key E");
        Press("key E");
        // Three E presses from 0 stop at 2, the last slot, and only the two real moves play a
        // sound.
        Assert.Equal((2, 2), (Find<InventoryView>(DaddyNature + "Canvas/Inventory").SelectedIndex, Sounds("InventorySlotSelect")));
    }

    [Fact]
    public void CameraTurnsWithInertiaAndZoomsBetweenItsDistances()
    {
        Transform pivot = CameraOf(DaddyNature).parent;
        // Angle turned by the pivot in one 1/60 s frame. For a small turn, the distance between
        // two unit forward vectors is close to the angle in radians: 1.5 degrees gives about
        // 0.0262, which Rad2Deg turns back into 1.5.
        float Turn()
        {
            Vector3 before = pivot.forward;
            _session.Run("wait 0.0167");
            return Vector3.Distance(before, pivot.forward) * Mathf.Rad2Deg;
        }
        // After 4 s of held turn and zoom inputs, the turn speed has reached about 1.5 degrees a
        // frame and both cameras are zoomed in to z = -2.
        _session.Run("key D down", "pad 1 leftstick 0 1", "pad 1 DPadUp down", "scroll 1", "wait 4");
        Assert.InRange(Turn(), 1.49f, 1.51f);
        Assert.NotEqual(Quaternion.identity, CameraOf(Enterprise).parent.rotation);
        Assert.Equal((-2f, -2f), (CameraOf(Enterprise).localPosition.z, CameraOf(DaddyNature).localPosition.z));
        _session.Run("key D up", "scroll -1", "pad 1 DPadUp up", "pad 1 lefttrigger 1");
        // After D is released, the pivot keeps turning but slower than before, which is the
        // inertia.
        Assert.InRange(Turn(), 1.3f, 1.49f);
        _session.Run("wait 8");
        // 8 s later the turn has stopped, and both cameras, zoomed out by the trigger and the
        // scroll, are at z = -10.
        Assert.Equal((0f, -10f, -10f), (Turn(), CameraOf(Enterprise).localPosition.z, CameraOf(DaddyNature).localPosition.z));
    }

    [Fact]
    public void MeteoriteDestroysTheObjectAndShakesBothCameras()
    {
        // Daddy Nature places a tree on tile 15; two E presses then move two slots on, and the
        // click there spawns a meteorite over the same tile.
        Press("mouse");
        GameObject tree = Tile(15).TileObject;
        Press("key E");
        Press("key E");
        Press("mouse");
        var meteorite = Engine.LiveObjects.Single(g => g.GetComponent<MeteoriteBehavior>() != null).transform;
        // The meteorite spawns 4 to 5 units above the tile along the tile's own up direction,
        // measured by projecting the offset onto that axis.
        Assert.InRange(Vector3.Dot(meteorite.position - Tile(15).transform.position, Tile(15).transform.up), 4f, 5f);
        // 1.5 s later the meteorite has reached the tile and the impact sound has played once.
        _session.Run("wait 1.5");
        Assert.Equal(1, Sounds("MeteorImpact"));
        Assert.InRange((meteorite.position - Tile(15).transform.position).magnitude, 0f, 0.1f);
        _session.Run("wait 0.3");
        // 0.3 s after impact, the tree is gone, Daddy Nature's score drops back to 0, and both
        // cameras are off their resting (0, 0, -6), which is the shake.
        Assert.Equal((0, null), (Player(DaddyNature).Score, Tile(15).TileObject));
        Assert.NotEqual(new Vector3(0, 0, -6), CameraOf(Enterprise).localPosition);
        Assert.NotEqual(new Vector3(0, 0, -6), CameraOf(DaddyNature).localPosition);
        _session.Run("wait 1.5");
        // Once the shake settles, no tiles are owned, so contention is an even 0.5 and 50%. !tree
        // is true because a destroyed Unity object compares equal to null, and both cameras are
        // back at rest.
        Assert.Equal((0.5f, "50%", true, true), (Find<Slider>("HUD/Contention/Slider").value, Find<Text>("HUD/Contention/Left").text, !tree, new Vector3(0, 0, -6) == CameraOf(Enterprise).localPosition && new Vector3(0, 0, -6) == CameraOf(DaddyNature).localPosition));
    }

    [Fact]
    public void VolcanoThrowsARockThatLandsSmoking()
    {
        Press("key E");
        // E selects the volcano slot; placing it spawns one rock with its fire effect playing and
        // its smoke not yet started.
        Press("mouse");
        var rock = Engine.LiveObjects.Single(g => g.GetComponent<VolcanoRock>() != null);
        ParticleSystem Effect(string name) => rock.GetComponentsInChildren<ParticleSystem>().Single(p => p.name == name);
        Assert.Equal(("Volcano(Clone)", 1, true, false), (Tile(15).TileObject.name, Player(DaddyNature).Score, Effect("Fire").isPlaying, Effect("Smoke").isPlaying));
        _session.Run("wait 1.5");
        // After 1.5 s the rock has landed: the fire has stopped, the smoke is running, and the
        // rock is within 0.01 of some tile from 0 to 29 other than 15.
        Assert.Equal((false, true), (Effect("Fire").isPlaying, Effect("Smoke").isPlaying));
        Assert.Contains(Enumerable.Range(0, 30).Where(i => i != 15), i => (Tile(i).transform.position - rock.transform.position).magnitude < 0.01f);
    }

    [Fact]
    public void PlanetPlacesEachItemOnlyWhereItsRuleAllows()
    {
        Planet planet = Planet.Instance;
        var types = new[] { InventoryItemType.Tree, InventoryItemType.Volcano, InventoryItemType.Factory };
        // On tiles 0 to 2, with a tree, a volcano and a factory in turn: a meteorite cannot go on
        // an empty tile, and each item takes its empty tile. A taken tile then refuses both its
        // own type and the next one, yet still accepts a meteorite.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(planet.AddTileObject(Tile(i), InventoryItemType.Meteorite));
            Assert.True(planet.AddTileObject(Tile(i), types[i]));
            // Only the factory goes to The Enterprise; trees and volcanoes go to Daddy Nature,
            // giving the 2 to 1 scores below.
            Assert.Equal(i == 2 ? Player(Enterprise) : Player(DaddyNature), Tile(i).Owner);
            Assert.False(planet.CanPlaceTileObject(Tile(i), types[i]));
            Assert.False(planet.AddTileObject(Tile(i), types[(i + 1) % 3]));
            Assert.True(planet.CanPlaceTileObject(Tile(i), InventoryItemType.Meteorite));
        }
        Assert.Equal((2, 1), (Player(DaddyNature).Score, Player(Enterprise).Score));
        // The refused meteorite placements and the placement checks spawned no meteorite.
        Assert.Empty(Engine.LiveObjects.Where(g => g.GetComponent<MeteoriteBehavior>() != null));
    }
}
