// Namespaces that the scripts import and that hold none of the types they use.
namespace AppFlow.Utils { }
namespace Assets.Scripts.Match3.Game { }
namespace Assets.Scripts.Source.Serialization.Awards { }
namespace Assets.Scripts.UI.Windows.PopupHandling { }
namespace Assets.Scripts.Utils { }
namespace fruitmania.balls { }
namespace Match3 { }
namespace Node { }
namespace P31RestKit { }
namespace Utils { }
