/// <summary>
/// Indexes of the per-round task counters in PlayerDataManager.TaskValList; TaskData.Type holds the
/// same numbers. Plain ints, because AddTempTaskVal takes the index as an int. The other callers
/// pass their index as a number: 0 trampolines, 2 boosters, 3 perfect landings, 4 lucky landings,
/// 5 levels passed.
/// </summary>
public class TASK_VAL_TYPE
{
    //endless rounds played
    public const int ENDLESS_ROUNDS = 1;
    //scores of the round
    public const int SCORES = 6;
}
