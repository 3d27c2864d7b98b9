/*
 * Builds a GUID for an image from a user ID and the image bytes. Both overloads end in one call to
 * GuidUtility.Create with a fixed namespace GUID and the user ID's UTF-8 bytes followed by the
 * image bytes.
 */
using System;
using System.Text;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.Pbb
{
	public static class ImageMigrationUtility
	{
		public static Guid CreateImageGuidFromImageData(byte[] imageData, int userId)
		{
			// The int ID is converted to its decimal string first, so 42 and "42" produce the same
			// input bytes.
			return CreateImageGuidFromImageData(imageData, userId.ToString());
		}

		public static Guid CreateImageGuidFromImageData(byte[] imageData, string userId)
		{
			if (imageData == null)
				throw new ArgumentNullException("imageData");
			if (userId == null)
				throw new ArgumentNullException("userId");

			// First, the user ID serialized as a UTF-8 string.
			// Then, the image data.
			var userIdData = Encoding.UTF8.GetBytes(userId);
			var inputData = ArrayUtility.Concatenate(userIdData, imageData);
			return GuidUtility.Create(s_namespaceId, inputData);
		}

		private static readonly Guid s_namespaceId = Guid.Parse("AC3C40BD-EE66-4964-9DC1-28E3EF9D0A22");
	}
}
