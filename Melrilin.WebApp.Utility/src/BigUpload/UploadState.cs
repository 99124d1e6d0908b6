/*
 * Byte-backed enum of six upload states, valued 0 to 5 in declared order.
 */
namespace Melrilin.WebApp.Utility.BigUpload
{
	public enum UploadState : byte
	{
	  Initializing, Uploading, Uploaded, Moving, Completed, Error
	}
}
