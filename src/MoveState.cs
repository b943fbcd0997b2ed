/// <summary>
/// Phases of a fade callback: its first call, each step in between, and its final call.
/// </summary>
public enum MoveState
{
    START = 0,
    MOVE = 1,
    END = 2
}
