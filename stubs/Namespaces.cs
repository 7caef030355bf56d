// Stand-in for namespaces that src/ only imports; each holds one unused internal type, since an empty namespace cannot be imported.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }
namespace com.ootii.Messages { internal static class NamespacePlaceholder { } }
namespace Facebook.Unity { internal static class NamespacePlaceholder { } }
namespace CalveLio { internal static class NamespacePlaceholder { } }
namespace TorvaTra { internal static class NamespacePlaceholder { } }
namespace SYTATEC.Templates.Games { internal static class NamespacePlaceholder { } }
namespace Naito { internal static class NamespacePlaceholder { } }
namespace DBConstraints { internal static class NamespacePlaceholder { } }
