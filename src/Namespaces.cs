namespace UToolkit { }
namespace Quantized.Game.Inputs { }
