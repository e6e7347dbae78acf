/*
 * Contract for opening a local document by file name in an external viewer.
 */
namespace BelvoTro.Droid.Renderers
{
	public interface IFileViewer
	{
		void ShowPDFTXTFromLocal(string filename);
	}
}
