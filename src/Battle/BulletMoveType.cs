/// <summary>
/// How an attack's bullet reaches its target: flying forward (the hit waits for the flight),
/// appearing at the target, or as a laser.
/// </summary>
public enum BulletMoveType
{
    Forward = 0,
    Point,
    Laser,
}
