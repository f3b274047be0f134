/*
 * Three item kinds: Tile (0), Plate (1) and Paw (2).
 */
namespace ValviNia.Game.Items.Model
{
    public enum ItemType { Tile, Plate, Paw }
}
