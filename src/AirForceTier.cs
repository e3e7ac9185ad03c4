/// <summary>
/// How an AirWithContinueFire unit fights: patrol and land, or stay in the air.
/// </summary>
public enum AirForceTier
{
    PatrolingAttack,
    StayInAir
}
