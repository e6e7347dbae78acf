/*
 * Contract for taking a photo and returning its bytes as a stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace BelvoTro.DependencyServices.Interfaces
{
	public interface ICustomCameraService
	{
		Task<MemoryStream> TakePhoto();
	}
}
