// Stands in for Libronix.Utility.Data.LocalFileDatabaseUtility (outside utility library): schema upgrades and backups of database files.
using System;
using System.IO;

namespace Libronix.Utility.Data
{
	public static class LocalFileDatabaseUtility
	{
		/// <summary>
		/// Upgrades step by step to <paramref name="currentVersion"/>. The backup runs once, with the old version,
		/// before the first step. False (the database should be recreated) when the version is newer than current,
		/// a step returns false, or a step does not raise the version.
		/// </summary>
		public static bool UpgradeDatabase(IConnector connector, int currentVersion, Func<IConnector, int> getVersion, Func<IConnector, int, bool> upgradeStep, Action<int> backUp)
		{
			int version = getVersion(connector);
			if (version == currentVersion)
				return true;
			if (version > currentVersion)
				return false;

			backUp?.Invoke(version);
			while (version < currentVersion)
			{
				if (!upgradeStep(connector, version))
					return false;
				int newVersion = getVersion(connector);
				if (newVersion <= version)
					return false;
				version = newVersion;
			}
			return version == currentVersion;
		}

		/// <summary>
		/// Copies the database file to "name.suffix.bak" beside it (replacing an older backup).
		/// </summary>
		public static void BackUpDatabaseFile(string path, string suffix)
		{
			if (File.Exists(path))
				File.Copy(path, path + "." + suffix + ".bak", true);
		}
	}
}
