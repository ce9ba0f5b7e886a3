// The managed items of EDD charts, graphs and edit displays (014 implements them); missing from folder 012,
// written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	public interface IEddManagedChartItem : IEddManagedEntityItem { }
	public interface IEddManagedGraphItem : IEddManagedEntityItem { }
	public interface IEddManagedEditDisplayItem : IEddManagedEntityItem { }
}
