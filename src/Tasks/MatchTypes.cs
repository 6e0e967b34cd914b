/*
 * Match kinds; deathmatch is 0, teamDeathmatch is 1.
 */
namespace Quantized.Game.Tasks
{
	public enum MatchTypes
	{
		deathmatch,
		teamDeathmatch,
	}
}
