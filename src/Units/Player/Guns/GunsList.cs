/*
 * Lists the gun kinds as enum values; heavy is 0, uzi 1.
 */
namespace Quantized.Game.Units.Player.Guns
{
    public enum GunsList
    {
        heavy,
        uzi,
    }
}
