/// <summary>
/// Seven particle effect kinds, implicitly numbered 0 to 6 in listed order.
/// </summary>
public enum ParticleType
{
    Tree,
    BulletSmoke,
    Spark,
    Explosion,
    RocketSmoke,
    SprayOfWater,
    ItemBeHitParticle,
}
