/*
 * Shapes of destruction node, such as sequential, from-center and roll variants.
 */
namespace ValviNia.Game.Destructions
{
    public enum NodeType { Simple, Sequential, MoveToCenter, HorizontalFromCenter, VerticalFromCenter, SquareFromCenter, VerticalRoll, SuperLong }
}
