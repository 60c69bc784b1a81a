/*
 * Lists the audio clip identifiers, grouped by blank lines into related sets.
 */
namespace Audio {

	public enum Clip {
		InventorySlotSelect,
		TileObjectSpawnScale,
		MeteorImpact,
		UIButtonClick,
		WoodHatchetSwingDouble,

		ToneCountdown,
		ToneCountdownStart,

		WinMusicEffect,
	}

}
