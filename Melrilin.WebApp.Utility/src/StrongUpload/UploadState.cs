/*
 * Three-state enum, values 0 to 2, separate from the byte-backed enum of the same name elsewhere.
 */
namespace Melrilin.WebApp.Utility.StrongUpload
{
	public enum UploadState
	{
		ReceivingData,Complete,Error
	}
}
