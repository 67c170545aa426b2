// Stands in for the EasyTouch (HedgehogTeam.EasyTouch) and UIWidgets plug-ins: UIRankingUp
// imports their namespaces and calls nothing in them.
namespace HedgehogTeam.EasyTouch
{
	public class EasyTouch { }
}

namespace UIWidgets
{
	public class ListViewBase { }
}
