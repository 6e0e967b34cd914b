/*
 * Lists the kinds of hit that a HitMessage carries in Hit.
 */
namespace Quantized.Game.Hit
{
    public enum HitType
    {
        Normal,
        Fire,
        Deathtouch,
        Crush,
        Explosion
    }
}
