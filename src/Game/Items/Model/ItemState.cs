/*
 * Item lifecycle states, valued 0 Initial, 1 Hit, 2 Dead.
 */
namespace ValviNia.Game.Items.Model
{
    public enum ItemState { Initial, Hit, Dead }
}
