/*
 * The two game modes: Classic and TimeTrial.
 */
namespace ValviNia.Game
{
    public enum GameMode { Classic, TimeTrial }
}
