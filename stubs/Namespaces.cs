// Stand-in for namespaces that src/ only imports; each is declared empty (C# imports an empty namespace).
namespace DG.Tweening { }
namespace com.ootii.Messages { }
namespace Facebook.Unity { }
namespace CalveLio { }
namespace TorvaTra { }
namespace SYTATEC.Templates.Games { }
namespace Naito { }
namespace DBConstraints { }
