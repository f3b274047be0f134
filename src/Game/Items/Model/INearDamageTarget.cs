namespace ValviNia.Game.Items.Model
{
    /// <summary>
    /// Damaged only next to a match: never moved to the centre, its bottom left alone.
    /// </summary>
    public interface INearDamageTarget
    {
    }
}
