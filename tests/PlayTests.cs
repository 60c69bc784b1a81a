using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Play issue: aim, place, inventory, camera, meteorite and volcano in a round (pad 1 The Enterprise, keyboard and mouse Daddy Nature).</summary>
public class PlayTests
{
    private const string E = "The Enterprise/", D = "Daddy Nature/";
    private readonly Session _s = new Session("pad 1").StartRound();

    private static T Find<T>(string path) where T : Component => Session.Find<T>(path);
    private static Tile Tile(int i) => Find<Tile>($"Planet/Tile {i}");
    private static TileIndicator Marker(string side) => Find<TileIndicator>(side + "TileIndicator");
    private static string Mat(string side) => Marker(side).GetComponent<MeshRenderer>().sharedMaterial.name;
    private static GamePlayer Player(string side) => Find<GamePlayer>(side.TrimEnd('/'));
    private static Transform Cam(string side) => Find<Camera>(side + "Pivot/Camera").transform;
    private int Sounds(string clip) => _s.Output.Split('\n').Count(l => l.StartsWith("[sound] " + clip));
    private void Press(string input) => _s.Run(input + " down", "wait 0.1", input + " up", "wait 0.1");

    [Fact]
    public void AimMovesTheCrosshairWithinItsHalfAndMarksTheTileUnderIt()
    {
        var aim = Find<Crosshair>(D + "Canvas/Crosshair");
        Assert.Equal((Tile(15), "can place", Tile(15).transform.position), (Marker(D).CurrentTile, Mat(D), Marker(D).transform.position));
        _s.Run("mouse move 3 2", "wait 0.1", "mouse move 0 0");
        Physics.Raycast(Find<Camera>(D + "Pivot/Camera").ScreenPointToRay(aim.Position), out RaycastHit hit);
        Tile aimed = hit.collider.GetComponent<Tile>();
        Assert.NotEqual(Tile(15), aimed);
        Assert.Equal(aimed, Marker(D).CurrentTile);
        _s.Run("mouse move -100 0", "pad 1 rightstick 1 0", "wait 2");
        Assert.Equal(960, aim.Position.x);
        Assert.Equal(960, Find<Crosshair>(E + "Canvas/Crosshair").Position.x);
        Assert.False(Physics.Raycast(Find<Camera>(D + "Pivot/Camera").ScreenPointToRay(aim.Position), out hit));
        Assert.NotNull(Marker(D).CurrentTile);
    }

    [Fact]
    public void FirePlacesTheSelectedItemOnTheMarkedTile()
    {
        _s.Run("pad 1 A down", "wait 0.1", "pad 1 A up");
        GameObject factory = Tile(15).TileObject;
        Assert.Equal((1.1f, 1, 1), (Mathf.RoundToInt(factory.transform.localScale.x * 10) / 10f, Player(E).Score, Sounds("TileObjectSpawnScale")));
        Image icon = Find<Image>(E + "Canvas/Inventory/Items/Factory/Frame/Icon");
        Assert.Equal(("grayscale ui", "cannot place"), (icon.material.name, Mat(E)));
        _s.Run("wait 0.9");
        Image radial = Find<Image>(E + "Canvas/Inventory/Items/Factory/Frame/Cooldown");
        Assert.InRange(radial.fillAmount, 0.1f, 0.3f);
        Assert.Equal((1f, "100%", "0%"), (Find<Slider>("HUD/Contention/Slider").value, Find<Text>("HUD/Contention/Left").text, Find<Text>("HUD/Contention/Right").text));
        Assert.Equal("Factory(Clone)", factory.name);
        _s.Run("wait 2.25");
        Assert.Equal((1f, "default ui", Vector3.one), (radial.fillAmount, icon.material.name, factory.transform.localScale));
    }

    [Fact]
    public void FireOnATakenTileOrDuringTheCooldownPlacesNothing()
    {
        Press("mouse");
        Press("pad 1 A");
        Assert.False(Find<ItemView>(E + "Canvas/Inventory/Items/Factory").InCooldown);
        _s.Run("mouse move 3 2", "wait 0.1", "mouse move 0 0");
        Tile other = Marker(D).CurrentTile;
        Press("mouse");
        Assert.Equal((null, 1, 0), (other.TileObject, Player(D).Score, Player(E).Score));
        _s.Run("wait 3");
        Press("mouse");
        Assert.Equal((2, "cannot place"), (Player(D).Score, Mat(D)));
    }

    [Fact]
    public void InventoryStepsOneSlotPerPressWithTheSelectSound()
    {
        var inventory = Find<InventoryView>(D + "Canvas/Inventory");
        Press("key E");
        Assert.Equal((InventoryItemType.Volcano, 1), (inventory.CurrentItem.Type, Sounds("InventorySlotSelect")));
        Assert.Equal("green frame", Find<Image>(D + "Canvas/Inventory/Items/Volcano/Frame").sprite.name);
        Press("key Q");
        Assert.Equal((InventoryItemType.Tree, 2), (inventory.CurrentItem.Type, Sounds("InventorySlotSelect")));
    }

    [Fact]
    public void InventoryStaysAtEitherEnd()
    {
        Press("key Q");
        Press("pad 1 LeftShoulder");
        Press("pad 1 RightShoulder");
        Assert.Equal((0, 0, 0), (Find<InventoryView>(D + "Canvas/Inventory").SelectedIndex, Find<InventoryView>(E + "Canvas/Inventory").SelectedIndex, Sounds("InventorySlotSelect")));
        Press("key E");
        Press("key E");
        Press("key E");
        Assert.Equal((2, 2), (Find<InventoryView>(D + "Canvas/Inventory").SelectedIndex, Sounds("InventorySlotSelect")));
    }

    [Fact]
    public void CameraTurnsWithInertiaAndZoomsBetweenItsDistances()
    {
        Transform pivot = Cam(D).parent;
        float Turn()
        {
            Vector3 before = pivot.forward;
            _s.Run("wait 0.0167");
            return Vector3.Distance(before, pivot.forward) * Mathf.Rad2Deg;
        }
        _s.Run("key D down", "pad 1 leftstick 0 1", "pad 1 DPadUp down", "scroll 1", "wait 4");
        Assert.InRange(Turn(), 1.49f, 1.51f);
        Assert.NotEqual(Quaternion.identity, Cam(E).parent.rotation);
        Assert.Equal((-2f, -2f), (Cam(E).localPosition.z, Cam(D).localPosition.z));
        _s.Run("key D up", "scroll -1", "pad 1 DPadUp up", "pad 1 lefttrigger 1");
        Assert.InRange(Turn(), 1.3f, 1.49f);
        _s.Run("wait 8");
        Assert.Equal((0f, -10f, -10f), (Turn(), Cam(E).localPosition.z, Cam(D).localPosition.z));
    }

    [Fact]
    public void MeteoriteDestroysTheObjectAndShakesBothCameras()
    {
        Press("mouse");
        GameObject tree = Tile(15).TileObject;
        Press("key E");
        Press("key E");
        Press("mouse");
        var meteorite = Engine.LiveObjects.Single(g => g.GetComponent<MeteoriteBehavior>() != null).transform;
        Assert.InRange(Vector3.Dot(meteorite.position - Tile(15).transform.position, Tile(15).transform.up), 4f, 5f);
        _s.Run("wait 1.5");
        Assert.Equal(1, Sounds("MeteorImpact"));
        Assert.InRange((meteorite.position - Tile(15).transform.position).magnitude, 0f, 0.1f);
        _s.Run("wait 0.3");
        Assert.Equal((0, null), (Player(D).Score, Tile(15).TileObject));
        Assert.NotEqual(new Vector3(0, 0, -6), Cam(E).localPosition);
        Assert.NotEqual(new Vector3(0, 0, -6), Cam(D).localPosition);
        _s.Run("wait 1.5");
        Assert.Equal((0.5f, "50%", true, true), (Find<Slider>("HUD/Contention/Slider").value, Find<Text>("HUD/Contention/Left").text, !tree, new Vector3(0, 0, -6) == Cam(E).localPosition && new Vector3(0, 0, -6) == Cam(D).localPosition));
    }

    [Fact]
    public void VolcanoThrowsARockThatLandsSmoking()
    {
        Press("key E");
        Press("mouse");
        var rock = Engine.LiveObjects.Single(g => g.GetComponent<VolcanoRock>() != null);
        ParticleSystem Effect(string name) => rock.GetComponentsInChildren<ParticleSystem>().Single(p => p.name == name);
        Assert.Equal(("Volcano(Clone)", 1, true, false), (Tile(15).TileObject.name, Player(D).Score, Effect("Fire").isPlaying, Effect("Smoke").isPlaying));
        _s.Run("wait 1.5");
        Assert.Equal((false, true), (Effect("Fire").isPlaying, Effect("Smoke").isPlaying));
        Assert.Contains(Enumerable.Range(0, 30).Where(i => i != 15), i => (Tile(i).transform.position - rock.transform.position).magnitude < 0.01f);
    }

    [Fact]
    public void PlanetPlacesEachItemOnlyWhereItsRuleAllows()
    {
        Planet planet = Planet.Instance;
        var types = new[] { InventoryItemType.Tree, InventoryItemType.Volcano, InventoryItemType.Factory };
        for (int i = 0; i < 3; i++)
        {
            Assert.False(planet.AddTileObject(Tile(i), InventoryItemType.Meteorite));
            Assert.True(planet.AddTileObject(Tile(i), types[i]));
            Assert.Equal(i == 2 ? Player(E) : Player(D), Tile(i).Owner);
            Assert.False(planet.CanPlaceTileObject(Tile(i), types[i]));
            Assert.False(planet.AddTileObject(Tile(i), types[(i + 1) % 3]));
            Assert.True(planet.CanPlaceTileObject(Tile(i), InventoryItemType.Meteorite));
        }
        Assert.Equal((2, 1), (Player(D).Score, Player(E).Score));
        Assert.Empty(Engine.LiveObjects.Where(g => g.GetComponent<MeteoriteBehavior>() != null));
    }
}
