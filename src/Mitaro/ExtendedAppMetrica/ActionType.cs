namespace Mitaro.ExtendedAppMetrica
{
    /// <summary>
    /// Kinds of user actions kept in the history.
    /// </summary>
    public enum ActionType
    {
        ButtonClickExample,
        OpenWindowExample
    }
}
