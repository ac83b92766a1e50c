using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Told the new state each time a field object changes state.
    /// </summary>
    public delegate void ChangeStateAction(UnitState state);
}
