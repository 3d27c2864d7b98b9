/*
 * Checks that PreferencesManager keeps values in its folder. A value set by one manager is read by
 * a new manager on the same folder, deleted there, and is still absent after a third reopen. A
 * string value opened as int[] reads as null and remains readable as a string.
 */
using Lorvinix.Preferences.Manager;
using Xunit;

namespace Backend.Tests.Sync
{
	public class PreferencesManagerTests
	{
		[Fact]
		public void PreferenceIsStoredReadAfterReopeningAndDeleted()
		{
			using var folder = new TestFolder();
			// Disposing this manager before the next is opened makes the later read depend on what
			// reached the folder.
			using (var manager = new PreferencesManager(folder.Path))
				manager.Preferences.SelectPreferences("Reading").OpenPreference<int[]>("Fonts").SetValue(new[] { 12, 14 });

			using (var manager = new PreferencesManager(folder.Path))
			{
				var preference = manager.Preferences.SelectPreferences("Reading").OpenPreference<int[]>("Fonts");
				Assert.Equal(new[] { 12, 14 }, preference.GetValue());
				preference.DeleteValue();
				Assert.Null(preference.GetValue());
			}

			using (var manager = new PreferencesManager(folder.Path))
				Assert.Null(manager.Preferences.OpenPreference<int[]>("Reading", "Fonts").GetValue());
		}

		[Fact]
		public void PreferenceOfAnotherShapeReadsAsDefaultAndIsKept()
		{
			using var folder = new TestFolder();
			using var manager = new PreferencesManager(folder.Path);
			manager.Preferences.OpenPreference<string>("Reading", "Fonts").SetValue("large");
			manager.Flush();

			// Read as int[], the string value gives null, and the read after it shows the string
			// was kept.
			Assert.Null(manager.Preferences.OpenPreference<int[]>("Reading", "Fonts").GetValue());
			Assert.Equal("large", manager.Preferences.OpenPreference<string>("Reading", "Fonts").GetValue());
		}
	}
}
