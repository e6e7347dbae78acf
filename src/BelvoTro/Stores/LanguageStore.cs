namespace BelvoTro.Stores
{
	/// <summary>
	/// Kept by App for the screens' language; the screens' texts are Spanish.
	/// </summary>
	public class LanguageStore
	{
	}
}
