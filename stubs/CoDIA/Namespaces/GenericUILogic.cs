// Placeholders for CoDIA namespaces that the GenericUI logic (014) names only in using lines: each
// holds one empty internal type so that the namespace exists. Nothing uses these types.
// (CoDIA.Infrastructure.DesignByContract.Exception is declared in 014 itself: here it would hide System.Exception from DbC.)
namespace CoDIA.Infrastructure.Commands { internal static class NamespacePlaceholder { } }
