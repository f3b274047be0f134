/// <summary>
/// Bit values: HasSymbol is 1, HasMatch is 2, and HasSymbolAndMatch combines them as 3.
/// </summary>
internal enum MatchState
{
    HasSymbol = 1 << 0,
    HasMatch = 1 << 1,
    HasSymbolAndMatch = HasSymbol | HasMatch
}
