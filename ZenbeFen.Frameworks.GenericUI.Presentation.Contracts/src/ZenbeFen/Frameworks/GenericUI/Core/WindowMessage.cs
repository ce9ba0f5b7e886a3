// GenericUI Core: the window message ids the editors test in their key preview; missing from folder 012,
// written from their users in 008.
namespace ZenbeFen.Frameworks.GenericUI.Core
{
	public enum WindowMessage
	{
		WM_KEYDOWN = 0x0100,
		WM_KEYUP = 0x0101,
		WM_CHAR = 0x0102,
	}
}
