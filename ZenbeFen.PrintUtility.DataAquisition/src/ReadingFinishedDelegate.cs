namespace ZenbeFen.PrintUtility.DataAquisition
{
	/// <summary>
	/// Signature for the ReadingFinished delegate.
	/// </summary>
	/// <param name="resultXML">
	/// result of the data reading as a xml string.
	/// </param>
	/// <param name="success">
	/// indicates success
	/// </param>
	public delegate void ReadingFinishedDelegate(string resultXML, bool success);
}
