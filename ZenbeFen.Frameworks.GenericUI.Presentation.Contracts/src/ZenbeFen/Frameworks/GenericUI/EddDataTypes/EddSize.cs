// GenericUI EddDataTypes: the size an EDD chart, graph or grid asks for (its WIDTH and HEIGHT attributes);
// missing from folder 012, written from their users.
namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
	/// <summary>The EDD size names.</summary>
	public enum EddSizeType
	{
		AsNecessary,
		Large,
		Huge,
		Dynamic,
	}

	/// <summary>The width and height an EDD element asks for.</summary>
	public struct EddSize
	{
		public EddSizeType Width;
		public EddSizeType Height;

		public EddSize(EddSizeType width, EddSizeType height)
		{
			Width = width;
			Height = height;
		}
	}
}
