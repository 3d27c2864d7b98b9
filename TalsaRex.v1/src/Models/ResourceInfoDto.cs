/*
 * Plain holder describing a resource: user id, license data, locations, file name, text direction
 * and version.
 */
namespace TalsaRex.v1.Models
{
	public class ResourceInfoDto
	{
		public int LorvinixUserId { get; set; }
		public string LicenseData { get; set; }
		public string Url { get; set; }
		public string FileName { get; set; }
		public bool IsRightToLeft { get; set; }
		public string ResourceRendererUrl { get; set; }
		public string Version { get; set; }
	}
}
