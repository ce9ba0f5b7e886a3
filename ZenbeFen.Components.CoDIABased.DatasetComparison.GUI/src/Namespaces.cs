// Namespaces that the comparison screen names only in using lines and that hold none of the types it
// uses (its own, 010's and GenericUI's): one empty internal type each, so that the namespace exists.
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine.StateData { internal static class NamespaceMarker { } }
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.BoDatasetModel { internal static class NamespaceMarker { } }
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.BoDatasetNavigation { internal static class NamespaceMarker { } }
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.DatasetDm { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.DtmUserInterface { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.EddData { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Logic.InteractionLogic { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Interface { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components.Dialogs { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Layout.Layouts { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Layout.Panels { internal static class NamespaceMarker { } }
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Navigation { internal static class NamespaceMarker { } }
