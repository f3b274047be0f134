/*
 * Cheats block shown while the Game scene is loaded.
 */
namespace ValviNia.Cheats {
	public class GameBlock : Block {
		public override string ParentScene {
			get { return "Game"; }
		}
	}
}
