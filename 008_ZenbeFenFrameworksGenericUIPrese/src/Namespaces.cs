// The namespaces of this assembly that its files name only in using directives: one empty type each.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Components { internal class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Resources { internal class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Internals { internal class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Themes { internal class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Tools { internal class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Utils { internal class NamespaceMarker { } }
