// Namespaces named by using lines; no type of this part of the game lives in them.
namespace Quantized.Game.Complement { }
namespace Quantized.Game.Units.Special.Effectors { }
