// Namespaces that only using lines name.
namespace Quantized.Game.Entity { }
namespace Quantized.Game.Behavior.TargetProcessors { }
namespace Quantized.Game.Behavior.Components.Composits { }
