/// <summary>
/// State of a field object. The order is read by callers: every state from Dead on counts as dying
/// (value 10 and up), every state from SelfDead on takes the object off the field, and the special
/// states sit after the normal ones (a check of "at least SpecialIdle" means busy or dying).
/// </summary>
public enum UnitState
{
    None = 0,
    PreIdle,
    Idle,
    PreSummoning,
    Summoning,
    Move,
    Attack,
    SpecialIdle,
    SpecialAttack,
    SpecialMove,
    Dead = 10,
    Die = Dead,
    Death = Dead,
    SummoningCancel,
    Consume,
    SelfDead,
    Remove,
}
