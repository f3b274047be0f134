/*
 * Cheats block shown while the Main scene is loaded.
 */
namespace ValviNia.Cheats {
	public class MainBlock : Block {
		public override string ParentScene {
			get { return "Main"; }
		}
	}
}
