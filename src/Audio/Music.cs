/*
 * Lists the two music identifiers, one for menus and one for play.
 */
namespace Audio {
	
	public enum Music {
		MenuMusic,
		PlayMusic,
	}
}
