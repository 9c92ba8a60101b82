/// <summary>
/// Index helpers.
/// </summary>
public class ELTENIXUtilities
{
    /// <summary>
    /// The next index round a ring of count, either way: from 5 of 6, +1 gives 0; from 0, -1
    /// gives 5.
    /// </summary>
    public static int GetNextIndexInTurn(int index, int dir, int count)
    {
        return ((index + dir) % count + count) % count;
    }
}
