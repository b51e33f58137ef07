// The namespaces DeckUtil and Modal are named only in using lines (FriendListView, HelpDialog, ...);
// a namespace exists in C# only with a member, so each holds an empty one.
namespace DeckUtil
{
	static class DeckUtilNamespace
	{
	}
}

namespace Modal
{
	static class ModalNamespace
	{
	}
}
